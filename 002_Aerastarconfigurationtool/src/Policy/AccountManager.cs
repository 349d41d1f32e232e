/*
 * Holds a fixed set of three accounts (user, admin and installer) with localized login names and
 * looks them up. GetAccount returns the first account whose Check accepts the credentials, or
 * null, while GetDemoAccont matches on the name alone.
 */
using System.Linq;

namespace Valbetra.Dornezo.Configurator.Policy
{
    public class AccountManager : IAccountManager
    {
        private const string AdminPass = "<ADMIN_PASSWORD>";

        private const string InstallerPass = "<INSTALLER_PASSWORD>";
        private readonly Account[] accounts;
        private readonly string AdminName = Properties.Resources.Authentication_LoginName_Admin;
        private readonly string InstallerName = Properties.Resources.Authentication_LoginName_Installer;
        private readonly string UserName = Properties.Resources.Authentication_LoginName_User;

        public AccountManager()
        {
            accounts = new[] {
                new Account(UserName, null, Roles.User), 
                new Account(AdminName, AdminPass, Roles.Admin),
                new Account(InstallerName, InstallerPass, Roles.Installer)
            };
        }

        public Account GetAccount(string user, string pass)
        {
            return accounts.FirstOrDefault(account => account.Check(user, pass));
        }

        public Account GetDemoAccont(string user)
        {
            // Throws InvalidOperationException when no account has that name, unlike GetAccount,
            // which returns null.
            return accounts.First(a => a.Name == user);
        }
    }
}
