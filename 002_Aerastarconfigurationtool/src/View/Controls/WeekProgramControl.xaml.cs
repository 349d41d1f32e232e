/*
 * Code-behind whose constructor only loads the control's XAML layout.
 */
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for WeekProgramControl.xaml
    /// </summary>
    public partial class WeekProgramControl : UserControl
    {
        public WeekProgramControl()
        {
            InitializeComponent();
        }
    }
}
