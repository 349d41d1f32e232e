/*
 * Registers ICitizen objects, sets a Roles value, and triggers a Raid.
 */
namespace Valbetra.Dornezo.Configurator.Policy {
    public interface IPoliceman {
        void Register(ICitizen tabCitizen);
        void Raid();
        void SetRole(Roles newRole);
    }
}
