/*
 * Returns an Account for a user and password, or a demo Account from a user name alone.
 */
namespace Valbetra.Dornezo.Configurator.Policy {
    public interface IAccountManager {
        Account GetAccount(string user, string pass);
        Account GetDemoAccont(string user);
    }
}
