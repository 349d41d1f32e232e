/*
 * Shows a splash window driven by a view model. SetViewModel moves the HideWindow subscription
 * from any previous view model to the new one, so only the current view model can close the
 * window. The language combo box starts on the item whose Tag equals the saved UICulture setting,
 * and currItem keeps that item as the baseline. When the drop-down closes on a different item, the
 * thread UI culture is switched and a restart is offered. OK saves the culture and restarts the
 * application, while Cancel restores the baseline item and culture.
 */
using Valbetra.Dornezo.Configurator.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator
{
  /// <summary>
  /// Interaction logic for SplashWindow.xaml
  /// </summary>
  public partial class SplashWindow : System.Windows.Window, Valbetra.Dornezo.Configurator.View.ISplashView
  {
    public SplashWindow()
    {
      InitializeComponent();

      // Every item is cast to ComboBoxItem. The first item whose string Tag equals the setting is
      // selected, and if none matches, currItem stays null.
      foreach (ComboBoxItem item in SplashLanguageComboBox.Items)
      {
        if ((string)item.Tag == Valbetra.Dornezo.Configurator.Properties.Settings.Default.UICulture)
        {
          this.SplashLanguageComboBox.SelectedItem = item;
          this.currItem = item;
          break;
        }
      }
    }

    /// <summary>
    /// Модель отображаемых данных.
    /// </summary>
    public ISplashViewModel ViewModel
    {
      get
      {
        // A null DataContext gives null, and an object of another type makes the cast throw.
        return (ISplashViewModel)this.DataContext;
      }
    }

    /// <summary>
    /// Привязать модель отображаемых данных.
    /// </summary>
    public void SetViewModel(ISplashViewModel vm)
    {
      // Unhooking the old view model keeps a replaced one from closing this window.
      ISplashViewModel old = this.DataContext as ISplashViewModel;
      if (old != null)
      {
        old.HideWindow -= new Action(this.HideWindow);
      }

      this.DataContext = vm;

      ISplashViewModel newVM = this.DataContext as ISplashViewModel;
      if (newVM != null)
      {
        newVM.HideWindow += new Action(this.HideWindow);
      }
    }

    /// <summary>
    /// Закрытие окна.
    /// </summary>
    private void HideWindow()
    {
      this.Close();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
    }

    private void OnDropDownClosed(object sender, EventArgs e)
    {
      if (!SplashLanguageComboBox.IsDropDownOpen)
      {
        ISplashViewModel data = DataContext as ISplashViewModel;
        if (data != null)
        {
          var splashLanguageComboBoxSelectedValue = (ComboBoxItem)SplashLanguageComboBox.SelectedItem;
          if (splashLanguageComboBoxSelectedValue != currItem)
          {
            var cultureName = (string)splashLanguageComboBoxSelectedValue.Tag;
            // The culture is switched before the prompt, so resource lookups that follow the
            // thread UI culture already use the chosen language.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cultureName);

            // выводим предупреждающее окно о перезапуске
            MessageBoxResult userDecision = CustomMessageBox.Show(Properties.Resources.Main_RestartApplicationMessage,
                                                           Properties.Resources.Main_RestartApplicationMessageTitle,
                                                           MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);
            // если пользователь выбрал cancel - то отменяем действие 
            if (userDecision == MessageBoxResult.Cancel)
            {
              // Cancel restores both the selection and the culture to the baseline item.
              this.SplashLanguageComboBox.SelectedItem = currItem;

              cultureName = (string)currItem.Tag;
              System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cultureName);
              return;
            }

            Valbetra.Dornezo.Configurator.Properties.Settings.Default.UICulture = cultureName;
            // The setting is saved before restarting so the new process reads the chosen culture
            // on start-up.
            Valbetra.Dornezo.Configurator.Properties.Settings.Default.Save();

            System.Windows.Forms.Application.Restart();
            System.Windows.Application.Current.Shutdown();
          }
        }
      }
    }

    private ComboBoxItem currItem = null;
  }
}
