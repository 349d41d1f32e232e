/*
 * View model for a chart axis, holding a visibility flag that raises a change notification on
 * every set and a label array that is fixed at construction.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class AxisViewModel : ViewModelLocal
    {
        private bool isVisible;
        private readonly AxisLabels[] labs;

        /// <summary>
        /// Passes null, so Labels is null for an axis built this way.
        /// </summary>
        public AxisViewModel()
            : this(null)
        {
        }

        public AxisViewModel(AxisLabels[] labels)
        {
            isVisible = false;
            labs = labels;
        }

        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }

        public AxisLabels[] Labels
        {
            get
            {
                return labs;
            }
        }
    }
}
