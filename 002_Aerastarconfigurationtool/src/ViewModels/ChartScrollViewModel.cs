/*
 * Keeps a scroll position over data split into 20-item parts. A change of Value raises Slide
 * immediately and raises Scrolled once, one second after the last change, through a restartable
 * DispatcherTimer. Update recomputes the last part index from the data length and clamps the
 * position into range. Minimum is always 0.
 */
using System;
using System.Windows.Threading;
using GalaSoft.MvvmLight;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class ChartScrollViewModel : ViewModelLocal
    {
        public const int PartSize = 20;
        private readonly int minimum;
        private int maximum;
        private int value;
        private readonly DispatcherTimer timer;
        private readonly double scale;

        public ChartScrollViewModel()
        {
            minimum = 0;
            maximum = 0;
            value = 0;
            scale = 0.9;
            // Enabled right away, so Scrolled also fires once, about a second after construction,
            // with value 0.
            timer = new DispatcherTimer {Interval = new TimeSpan(0, 0, 0, 1)};

            timer.IsEnabled = true;
            timer.Tick += TimerTick;
        }

        private void TimerTick(object sender, EventArgs e)
        {
            timer.Stop();
            RaiseScrolled();
        }

        public int Minimum
        {
            get { return minimum; }
        }

        public int Maximum
        {
            get { return maximum; }
        }

        public int Value
        {
            get { return value; }
            set
            {
                // Each change restarts the one-second timer. Rapid changes therefore produce one
                // Slide each but a single Scrolled after the last one.
                if (this.value != value)
                {
                    this.value = value;
                    timer.IsEnabled = false;
                    timer.Stop();
                    timer.IsEnabled = true; 
                    timer.Start();
                    RaiseSlide();

                }
            }
        }

        public double ScrollScale
        {
            get { return scale; }
        }

        public event Action<int> Scrolled;

        public event Action<int> Slide;

        /// <summary>
        /// The maximum is the index of the last part. Length 45 gives 45/20 = 2 (parts 0–2), length
        /// 40 gives 2 - 1 = 1, and length 0 gives -1, which is clamped to 0.
        /// </summary>
        public void Update(int lenght)
        {
            var lastPart = lenght/PartSize;
            if (lenght%PartSize == 0)
            {
                lastPart--;
            }
            if (lastPart < 0)
            {
                lastPart = 0;
            }
            maximum = lastPart;
            if (value > maximum)
            {
                value = maximum;
            }
            // A position one part short of the new end is moved to the end. For example, value 2
            // with the maximum growing to 3 becomes 3, so a view near the end follows newly added
            // data.
            if (value == maximum - 1)
            {
                value = maximum;
            }
            if (value < minimum)
            {
                value = minimum;
            }
            RaisePropertyChanged("Maximum");
            RaisePropertyChanged("Value");
            
            // Both events fire immediately here, without waiting for the timer.
            RaiseScrolled();
            RaiseSlide();
        }

        private void RaiseSlide()
        {
            var slide = Slide;
            if (slide != null)
            {
                slide(value);
            }
        }

        private void RaiseScrolled()
        {
            var scrolled = Scrolled;
            if (scrolled != null)
            {
                scrolled(value);
            }
        }
    }
}
