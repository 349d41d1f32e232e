/*
 * Declares the login dialog's contract: the user picks a name from UserNames, OkayCommand receives
 * the PasswordBox itself rather than a bound string, and Authorized reports the resulting Account.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using Valbetra.Dornezo.Configurator.Policy;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model of the login dialog.
    /// </summary>
    public interface IPasswordViewModel
    {
        event Action<Account> Authorized;

        Account GetAccont();

        IEnumerable<string> UserNames { get; }

        bool ShowErrorMessage { get; }

        string User { get; set; }

        RelayCommand<PasswordBox> OkayCommand { get; }
    }
}
