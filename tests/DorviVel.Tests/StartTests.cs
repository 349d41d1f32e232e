using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Xunit;

namespace DorviVel.Tests
{
    /// <summary>
    /// Logging in as PasswordViewModel and SplashViewModel.StartWork do: the account's role is what the policy applies.
    /// RelationsDefine.Designate itself names the windows, so it can't be run without WPF.
    /// </summary>
    public class StartTests
    {
        private sealed class Tab : ICitizen
        {
            public bool IsFree { get; private set; }

            public CitizenId Id
            {
                get { return CitizenId.TabDataBase; }
            }

            public void Arrest()
            {
                IsFree = false;
            }

            public void Release()
            {
                IsFree = true;
            }
        }

        private static bool LogIn(string user, string password, Tab tab)
        {
            var account = new AccountManager().GetAccount(user, password);
            if (account == null)
                return false;

            var police = new Policeman();
            police.Register(tab);
            police.SetRole(account.Role);
            police.Raid();
            return true;
        }

        [Fact]
        public void LoginGivesTheRoleThePolicyApplies()
        {
            var tab = new Tab();

            Assert.True(LogIn(Resources.Authentication_LoginName_User, "", tab));
            Assert.False(tab.IsFree);
            Assert.False(LogIn(Resources.Authentication_LoginName_Admin, "wrong", tab));
            Assert.False(LogIn(Resources.Authentication_LoginName_Installer, "<ADMIN_PASSWORD>", tab));

            Assert.True(LogIn(Resources.Authentication_LoginName_Installer, "<INSTALLER_PASSWORD>", tab));
            Assert.False(tab.IsFree);
            Assert.True(LogIn(Resources.Authentication_LoginName_Admin, "<ADMIN_PASSWORD>", tab));
            Assert.True(tab.IsFree);
        }
    }
}
