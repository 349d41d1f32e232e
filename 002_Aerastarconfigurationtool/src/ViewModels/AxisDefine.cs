using Valbetra.Dornezo.Configurator.Properties;
namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public static class AxisDefine
    {
        /// <summary>
        /// Index 0 and 17 carry empty labels around 16 entries that alternate Off and On, starting
        /// with Off at 1. The second argument always equals the element's index.
        /// </summary>
        private static readonly AxisLabels[] DigLabels =
            {
                new AxisLabels(string.Empty, 0),
                new AxisLabels(Resources.Axis_DigLabels_Off, 1),
                new AxisLabels(Resources.Axis_DigLabels_On, 2),
                new AxisLabels(Resources.Axis_DigLabels_Off, 3),
                new AxisLabels(Resources.Axis_DigLabels_On, 4),
                new AxisLabels(Resources.Axis_DigLabels_Off, 5),
                new AxisLabels(Resources.Axis_DigLabels_On, 6),
                new AxisLabels(Resources.Axis_DigLabels_Off, 7),
                new AxisLabels(Resources.Axis_DigLabels_On, 8),
                new AxisLabels(Resources.Axis_DigLabels_Off, 9),
                new AxisLabels(Resources.Axis_DigLabels_On, 10),
                new AxisLabels(Resources.Axis_DigLabels_Off, 11),
                new AxisLabels(Resources.Axis_DigLabels_On, 12),
                new AxisLabels(Resources.Axis_DigLabels_Off, 13),
                new AxisLabels(Resources.Axis_DigLabels_On, 14),
                new AxisLabels(Resources.Axis_DigLabels_Off, 15),
                new AxisLabels(Resources.Axis_DigLabels_On, 16),
                new AxisLabels(string.Empty, 17)
            };

        /// <summary>
        /// Same 0..17 layout as DigLabels: the Ok, Incorrect, Small, Big sequence repeats four
        /// times over 1..16, so 5, 9 and 13 are Ok again.
        /// </summary>
        private static readonly AxisLabels[] ErrorLabels =
            {
                new AxisLabels(string.Empty, 0),
                new AxisLabels(Resources.Axis_ErrorLabels_Ok, 1),
                new AxisLabels(Resources.Axis_ErrorLabels_Incorrect, 2),
                new AxisLabels(Resources.Axis_ErrorLabels_Small, 3),
                new AxisLabels(Resources.Axis_ErrorLabels_Big, 4),
                new AxisLabels(Resources.Axis_ErrorLabels_Ok, 5),
                new AxisLabels(Resources.Axis_ErrorLabels_Incorrect, 6),
                new AxisLabels(Resources.Axis_ErrorLabels_Small, 7),
                new AxisLabels(Resources.Axis_ErrorLabels_Big, 8),
                new AxisLabels(Resources.Axis_ErrorLabels_Ok, 9),
                new AxisLabels(Resources.Axis_ErrorLabels_Incorrect, 10),
                new AxisLabels(Resources.Axis_ErrorLabels_Small, 11),
                new AxisLabels(Resources.Axis_ErrorLabels_Big, 12),
                new AxisLabels(Resources.Axis_ErrorLabels_Ok, 13),
                new AxisLabels(Resources.Axis_ErrorLabels_Incorrect, 14),
                new AxisLabels(Resources.Axis_ErrorLabels_Small, 15),
                new AxisLabels(Resources.Axis_ErrorLabels_Big, 16),
                new AxisLabels(string.Empty, 17)
            };

        /// <summary>
        /// Returns the shared static array itself, so a caller that changes an element changes it
        /// for every other user.
        /// </summary>
        public static AxisLabels[] DigitalAxis
        {
            get { return DigLabels; }
        }

        public static AxisLabels[] ErrorAxis
        {
            get { return ErrorLabels; }
        }
    }
}
