/*
 * Starts the WPF application. It sets the UI culture, attaches a process-wide handler for
 * unhandled exceptions, fills the shared container with its relations and opens the splash window
 * as the main window. Before running, it resolves seven view models and registers each with the
 * action distributor as an observer, so they are attached before the window runs. Exceptions from
 * startup, or escaping Run, are logged and shown in a message box. Later unhandled exceptions on
 * other paths go to UnhandledException, which also logs and shows them.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using Valbetra.Dornezo.Configurator.View;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Core;
using Unity;
using NLog;

namespace Valbetra.Dornezo.Configurator
{
	/// <summary>
	///     Interaction logic for Program
	/// </summary>
	internal class Program
	{
		/// <summary>
		/// WPF requires the UI thread to be single-threaded apartment.
		/// </summary>
		[STAThread]
		internal static void Main(string[] args)
		{
			try
			{
				// This runs first so resource strings read later use the chosen culture, including
				// the error text in the catch block. An invalid culture name throws here and ends
				// in that catch.
				InitializeCultures();
				AppDomain.CurrentDomain.UnhandledException += UnhandledException;

				var container = InstanceManager.Container;

				// designate relations
				new RelationsDefine().Designate(container);

				// Create main form
				var startAppForm = container.Resolve<ISplashView>();
				startAppForm.SetViewModel(container.Resolve<ISplashViewModel>());

				var distributor = container.Resolve<IActionDistributor>();
				// Each cast requires the resolved view model to implement IObserver. Otherwise an
				// InvalidCastException stops startup and lands in the catch below.
				distributor.RegisterObserver((IObserver)container.Resolve<IAlarmLogViewModel>());
				distributor.RegisterObserver((IObserver)container.Resolve<IPlotViewModel>());
				distributor.RegisterObserver((IObserver)container.Resolve<ICalibrationViewModel>());
				distributor.RegisterObserver((IObserver)container.Resolve<IBoardCommunicationViewModel>());
				distributor.RegisterObserver((IObserver)container.Resolve<IGeneralInformationViewModel>());
				distributor.RegisterObserver((IObserver)container.Resolve<ISettingsViewModel>());
				distributor.RegisterObserver((IObserver)container.Resolve<ITestViewModel>());

				// Start application
				var application = new App();
				application.Run((Window)startAppForm);
			}
			catch (Exception ex)
			{
				LogManager.GetCurrentClassLogger().ErrorException("Main exception", ex);
				CustomMessageBox.Show(Properties.Resources.Program_CriticalErrorMessage + ex.Message, Properties.Resources.ErrorMessageDialogTitel, MessageBoxButton.OK);
			}
		}

		private static void UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			var ex = (Exception)e.ExceptionObject;
			// Exceptions whose Source is exactly "System" are dropped without logging or a
			// message.
			if (ex.Source == "System")
				return;

			LogManager.GetCurrentClassLogger().ErrorException(string.Format("domain unhandled exception {0}", ex.Source), ex);
			CustomMessageBox.Show(Properties.Resources.Program_CriticalErrorMessage + ex.Message, Properties.Resources.ErrorMessageDialogTitel, MessageBoxButton.OK);
		}

		private static void InitializeCultures()
		{
			// A non-empty setting wins; an empty or missing one falls back to the UI culture of
			// the installed system.
			if (!string.IsNullOrEmpty(Properties.Settings.Default.UICulture))
			{
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(Properties.Settings.Default.UICulture);
				return;
			}

			Thread.CurrentThread.CurrentUICulture = CultureInfo.InstalledUICulture;
		}
	}
}
