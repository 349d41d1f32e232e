/*
 * Immutable pairing of a CitizenId with a Roles value; both are set once in the constructor and
 * exposed only through read-only properties.
 */
namespace Valbetra.Dornezo.Configurator.Policy
{
    public sealed class Rule
    {
        public Rule(CitizenId id, Roles role)
        {
            this.id = id;
            this.role = role;
        }

        private readonly CitizenId id;

        public CitizenId Id
        {
            get { return this.id; }
        }

        private readonly Roles role;

        public Roles Role
        {
            get { return this.role; }
        }
    }
}
