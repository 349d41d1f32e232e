/*
 * Hooks application start and exit. On startup it sets the default Language of every
 * FrameworkElement to the current culture's IETF tag and then sends ApplicationStarted through the
 * INotifier resolved from the shared container. On exit it sends ApplicationClosed the same way.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

using Valbetra.Dornezo.Core;
using Unity;

namespace Valbetra.Dornezo.Configurator
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Application.Startup" /> event.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // The metadata is overridden on FrameworkElement itself, so the default applies to
            // every element in the process. WPF otherwise formats bindings as en-US whatever the
            // system culture is.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));

            InstanceManager.Container.Resolve<INotifier>().Notify(ApplicationEventTypes.ApplicationStarted, new InformedEventArgs());
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);

            InstanceManager.Container.Resolve<INotifier>().Notify(ApplicationEventTypes.ApplicationClosed, new InformedEventArgs());
        }
    }
}
