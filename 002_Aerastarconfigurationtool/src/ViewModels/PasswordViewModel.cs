using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using GalaSoft.MvvmLight.Command;


namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class PasswordViewModel : ViewModelLocal, IPasswordViewModel
    {
        private readonly IAccountManager accMan;

        private readonly RelayCommand<PasswordBox> okayCmd;

        private bool showError;

        private string user;

        private Account resultAccont;

        private readonly string[] userNames;

        public PasswordViewModel(IAccountManager accountManager)
        {
            if (accountManager == null)
            {
                throw new ArgumentNullException("accountManager");
            }
            accMan = accountManager;

            okayCmd = new RelayCommand<PasswordBox>(ValidatePassword);

            resultAccont = null;

            userNames = new[] { Resources.Authentication_LoginName_User, Resources.Authentication_LoginName_Installer, Resources.Authentication_LoginName_Admin };
            // Defaults to the first login name. The User setter accepts any value, including names
            // outside this list.
            user = userNames[0];
        }

        #region Events

        public event Action<Account> Authorized;

        #endregion

        #region Methods

        /// <summary>
        /// Returns null until a password check succeeds.
        /// </summary>
        public Account GetAccont()
        {
            return resultAccont;
        }

        #endregion Methods

        #region Properties

        public IEnumerable<string> UserNames
        {
            get { return userNames; }
        }

        public bool ShowErrorMessage
        {
            get { return showError; }
            private set
            {
                showError = value;
                RaisePropertyChanged("ShowErrorMessage");
            }
        }

        public string User
        {
            get
            {
                return user;
            }
            set
            {
                user = value;
                RaisePropertyChanged("User");
            }
        }

        #endregion

        #region Commands

        public RelayCommand<PasswordBox> OkayCommand
        {
            get { return okayCmd; }
        }

        #endregion Commands

        #region private methods

        /// <summary>
        /// The PasswordBox control is the command parameter because its Password cannot be
        /// data-bound. A null parameter throws here.
        /// </summary>
        private void ValidatePassword(PasswordBox pass)
        {
            string password = pass.Password;

            var accont = accMan.GetAccount(user, password);
            if (accont != null)
            {
                // The account is stored before the event is raised, so handlers can already read
                // it through GetAccont.
                resultAccont = accont;
                OnAuthorized(resultAccont);
            }
            else
            {
                // Nothing in this class ever sets this back to false, so the message stays on
                // after a later successful attempt.
                ShowErrorMessage = true;
            }
        }


        private void OnAuthorized(Account account)
        {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot leave it null.
            Action<Account> ev = Authorized;
            if (ev != null)
            {
                ev(account);
            }
        }
        #endregion private methods
    }
}
