/*
 * Carries the progress of a load to the observers notified of it, as a whole number stored
 * unchanged.
 */
namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Progress of a load, 0 - 100 %.
    /// </summary>
    public class LoadProgressChangedEventArgs : InformedEventArgs
    {
        private readonly int progress;

        public LoadProgressChangedEventArgs(int progress)
        {
            this.progress = progress;
        }

        public int Progress
        {
            get { return progress; }
        }
    }
}
