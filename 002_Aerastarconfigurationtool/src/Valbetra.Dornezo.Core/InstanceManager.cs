using Unity;

namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Holds the one container of the application.
    /// </summary>
    public static class InstanceManager
    {
        private static readonly UnityContainer container = new UnityContainer();

        /// <summary>
        /// The application's container: every part is registered and resolved here.
        /// </summary>
        public static UnityContainer Container
        {
            get { return container; }
        }
    }
}
