/*
 * Four roles numbered 0 to 3: None, User, Installer and Admin.
 */
namespace Valbetra.Dornezo.Configurator.Policy {
    public enum Roles {
        None,
        User,
        Installer,
        Admin
    }
}
