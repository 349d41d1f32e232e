using System;
using System.Windows;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.View;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator
{
  /// <summary>
  /// Interaction logic for PasswordWindow.xaml
  /// </summary>
  public partial class PasswordWindow : Window, IPasswordView
  {
    public PasswordWindow()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Binds the view model.
    /// </summary>
    public void SetViewModel(IPasswordViewModel vm)
    {
      // The old view model is detached first. Otherwise it could still close this window and would
      // keep it referenced.
      IPasswordViewModel old = this.DataContext as IPasswordViewModel;
      if (old != null)
      {
        old.Authorized -= new Action<Account>(this.Authorized);
      }

      this.DataContext = vm;

      if (vm != null)
      {
        vm.Authorized += new Action<Account>(this.Authorized);
      }
    }

    /// <summary>
    /// The user is authorized: the dialog closes with a positive result.
    /// </summary>
    private void Authorized(Account account)
    {
      // In WPF this closes a window opened with ShowDialog. On a window not shown as a dialog it
      // throws.
      this.DialogResult = true;
    }
  }
}
