/*
 * Holds summary figures of a loaded history for binding: the entry count, plus start, end,
 * interval and load time.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public sealed class HistoryStatisticViewModel : ViewModelLocal
    {
        /// <summary>
        /// The four time values are kept as ready-made strings, so the view shows them exactly as
        /// set, with no parsing or formatting here.
        /// </summary>
        private int entryCount;
        private string startTime;
        private string endTime;
        private string interval;
        private string loadTime;

        /// <summary>
        /// Each setter raises PropertyChanged with its property name even when the new value equals
        /// the old one.
        /// </summary>
        public int EntryCount
        {
            get { return entryCount; }
            set
            {
                entryCount = value;
                RaisePropertyChanged("EntryCount");
            }
        }
        public string StartTime
        {
            get { return startTime; }
            set
            {
                startTime = value;
                RaisePropertyChanged("StartTime");
            }
        }
        public string EndTime
        {
            get { return endTime; }
            set
            {
                endTime = value;
                RaisePropertyChanged("EndTime");
            }
        }
        public string LoadTime
        {
            get { return loadTime; }
            set
            {
                loadTime = value;
                RaisePropertyChanged("LoadTime");
            }
        }
        public string Interval
        {
            get { return interval; }
            set
            {
                interval = value;
                RaisePropertyChanged("Interval");
            }
        }
    }
}
