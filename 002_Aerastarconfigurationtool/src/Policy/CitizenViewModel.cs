/*
 * A base view model that registers itself with the IPoliceman resolved from the Unity container
 * when it is constructed. It then tracks a free/arrested flag with change notification, starting
 * as not free.
 */
using Unity;

using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.Policy
{
    public abstract class CitizenViewModel : ViewModelLocal, ICitizen
    {
        private readonly CitizenId citId;
        private bool isFree;

        /// <summary>
        /// The base constructor runs before any derived constructor body, so Register receives the
        /// object while subclass fields still hold their defaults. The container must already have
        /// an IPoliceman mapping.
        /// </summary>
        protected CitizenViewModel(CitizenId id)
        {
            isFree = false;
            citId = id;
            var policeman = InstanceManager.Container.Resolve<IPoliceman>();
            policeman.Register(this);
        }

        /// <summary>
        /// Arrest and Release go through the private setter, so listeners are notified even when
        /// the flag already had that value.
        /// </summary>
        public virtual void Arrest()
        {
            IsFree = false;
        }

        public virtual void Release()
        {
            IsFree = true;
        }

        public virtual bool IsFree
        {
            get
            {
                return isFree;
            }
            private set
            {
                isFree = value;
                RaisePropertyChanged("IsFree");
            }
        }

        public CitizenId Id
        {
            get
            {
                return citId;
            }
        }
    }
}
