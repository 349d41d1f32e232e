/*
 * View model that links a flow scope and a pressure scope through a flow/pressure table. A change
 * to either scope's value sets the other to the converted value. Speed changes are debounced by a
 * 1.5-second dispatcher timer, so SpeedChanged reports only the latest value after changes stop.
 * The Selected event is raised on demand through SetSelected.
 */
using System;
using GalaSoft.MvvmLight;
using System.ComponentModel;
using System.Windows.Threading;
using Valbetra.Dornezo.Configurator.Helpers;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    [Localizable(true)]
    public class AirFlowViewModel : ViewModelLocal
    {
        
        readonly FlowPressureConverter converter;
        readonly ScopeViewModel flow;
        readonly ScopeViewModel pressure;
        readonly DispatcherTimer timer;

        string imagePath;
        bool speedEnabled;
        double speed;
        double speedmax;
        double speedmin;
        FlowPressureTable table;
        string title;
        Action<double> speedChangedHandler;
        Action<AirFlowSelection> selectedHandler;

        /// <summary>
        /// The converter is created and the ValueChanged handlers are attached before
        /// SetConvertTable. This way, value changes made while the default table is applied are
        /// converted with a ready converter.
        /// </summary>
        public AirFlowViewModel()
        {
            converter = new FlowPressureConverter();
            flow = new ScopeViewModel();
            pressure = new ScopeViewModel();
            flow.ValueChanged += FlowValueChanged;
            pressure.ValueChanged += PressureValueChanged;
            SetConvertTable(FlowPressureTable.Default);
            // The timer starts disabled, so no SpeedChanged event fires until Speed is first set.
            timer = new DispatcherTimer
            {
                Interval = new TimeSpan(0, 0, 0, 1, 500),
                IsEnabled = false
            };
            timer.Tick += TimerTick;
            
        }
        public string Title
        {
            get { return title; }
            set { title = value; RaisePropertyChanged("Title"); }
        }
        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                RaisePropertyChanged("ImagePath");
            }
        }
        public bool SpeedEnabled
        {
            get { return speedEnabled; }
            set
            {
                speedEnabled = value;
                RaisePropertyChanged("SpeedEnabled");
            }
        }
        public double Speed
        {
            get { return speed; }
            // Each set restarts the debounce timer. Setting Speed at 0 s, 1 s and 2 s gives a
            // single SpeedChanged with the last value at about 3.5 s.
            set
            {
                speed = value;
                RaisePropertyChanged("Speed");
                SpeedTake();
            }
        }
        [Localizable(false)]
        public double SpeedMin
        {
            get { return speedmin; }
            set
            {
                speedmin = value;
                RaisePropertyChanged("SpeedMin");
            }
        }
        [Localizable(false)]
        public double SpeedMax
        {
            get { return speedmax; }
            set
            {
                speedmax = value;
                RaisePropertyChanged("SpeedMax");
            }
        }
        public ScopeViewModel Flow
        {
            get { return flow; }
        }
        public ScopeViewModel Pressure
        {
            get { return pressure; }
        }

        /// <summary>
        /// One-shot: the timer stops before the handlers run. The event carries the current speed
        /// field, not the value that started the timer.
        /// </summary>
        void TimerTick(object sender, EventArgs e)
        {
            timer.Stop();
            Action<double> handler = speedChangedHandler;
            if (handler != null)
                handler(speed);
        }

        /// <summary>
        /// Custom accessors store handlers in a delegate field. TimerTick and SetSelected copy that
        /// field to a local before invoking it.
        /// </summary>
        public event Action<double> SpeedChanged
        {
            add { speedChangedHandler += value; }
            remove { speedChangedHandler -= value; }
        }

        void SpeedTake()
        {
            timer.Stop();
            timer.Start();
        }
        /// <summary>
        /// Pressure drives flow and flow drives pressure, both through the same table set by
        /// SetConvertTable.
        /// </summary>
        void PressureValueChanged(double pressValue)
        {
            Flow.Value = converter.ConvertToFlow(table, pressValue);
        }
        void FlowValueChanged(double flowValue)
        {
            Pressure.Value = converter.ConvertToPressure(table, flowValue);
        }
        public event Action<AirFlowSelection> Selected
        {
            add { selectedHandler += value; }
            remove { selectedHandler -= value; }
        }
        public void SetSelected(AirFlowSelection sel)
        {
            Action<AirFlowSelection> handler = selectedHandler;
            if (handler != null)
                handler(sel);
        }
        /// <summary>
        /// The table field is assigned first, so any conversion triggered by the assignments below
        /// uses the new table. Both scopes get the table's range and are then reset to the table's
        /// minimum point.
        /// </summary>
        public void SetConvertTable(FlowPressureTable newTable)
        {
            this.table = newTable;
            Pressure.Min = table.Min.Pressure;
            Pressure.Max = table.Max.Pressure;
            Pressure.Value = table.Min.Pressure;
            Flow.Min = table.Min.Flow;
            Flow.Max = table.Max.Flow;
            Flow.Value = table.Min.Flow;
            
        }


    }
}
