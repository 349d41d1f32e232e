/*
 * Turns a TimeSpan into rotation angles for the second, minute and hour hands.
 */
using System;
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for Clock.xaml
    /// </summary>
    public partial class Clock : UserControl
    {
        public Clock()
        {
            this.InitializeComponent();
        }

        public void Update(TimeSpan time)
        {
            this.secondRotate.Angle = time.Seconds * 6;
            this.minuteRotate.Angle = time.Minutes * 6;
            // Each hour adds 30° plus half a degree per minute, so 2:30 gives 60 + 15 = 75°. Hours
            // above 11 exceed 360°, which draws the same as the angle minus 360.
            this.hourRotate.Angle = time.Hours * 30 + time.Minutes * 0.5;
        }
    }
}
