/*
 * State contract: an IsFree flag, a CitizenId, and the transitions Arrest and Release.
 */
namespace Valbetra.Dornezo.Configurator.Policy {
    public interface ICitizen {
        bool IsFree { get; }
        CitizenId Id { get; }

        void Arrest();
        void Release();
    }
}
