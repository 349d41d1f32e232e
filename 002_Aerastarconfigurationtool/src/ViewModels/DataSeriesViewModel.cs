/*
 * Links a chart data series to its axis and trend and tracks whether the series is selected. When
 * the trend raises Taken, the series is shown or hidden, and hiding it also clears any selection.
 * Selection flips only through TikeTrand, which raises SelectChanged and then a property-changed
 * notice.
 */
using System;
using C1.WPF.C1Chart;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class DataSeriesViewModel : ViewModelLocal
    {
        private readonly AxisViewModel axis;
        private readonly TrandViewModel trand;
        private bool isSelected;

        public DataSeriesViewModel(AxisViewModel axis, TrandViewModel trand)
        {
            this.axis = axis;
            this.trand = trand;
            this.trand.Taken += TrandTaken;
            isSelected = false;
        }

        private void TrandTaken(bool obj)
        {
            // View must be assigned before the trend raises Taken, or this line dereferences null.
            View.Visibility = obj ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            if (!obj && IsSelected)
                IsSelected = false;
        }

        public AxisViewModel Axis { get { return axis; } }

        public DataSeries View { get; set; }

        public TrandViewModel Trand { get { return trand; } }

        public bool IsSelected
        {
            get { return isSelected; }
            private set
            {
                // Setting the same value does nothing, so no notice fires for an unchanged state.
                if (isSelected != value)
                {
                    isSelected = value;
                    OnSelectChanged();
                    RaisePropertyChanged("IsSelected");
                }
            }
        }

        public void TikeTrand()
        {
            IsSelected = !IsSelected;
        }

        public event Action<DataSeriesViewModel> SelectChanged;

        void OnSelectChanged()
        {
            var handler = SelectChanged;
            if (handler != null)
                handler(this);
        }
    }
}
