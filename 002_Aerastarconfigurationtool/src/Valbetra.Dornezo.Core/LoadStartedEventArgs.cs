namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Tells what a started load reads.
    /// </summary>
    public class LoadStartedEventArgs : InformedEventArgs
    {
        private readonly TargetLoadTypes target;

        public LoadStartedEventArgs(TargetLoadTypes target)
        {
            this.target = target;
        }

        public TargetLoadTypes Target
        {
            get { return target; }
        }
    }
}
