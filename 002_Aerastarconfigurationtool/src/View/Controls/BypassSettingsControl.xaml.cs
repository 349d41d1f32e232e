/*
 * Code-behind for the bypass settings user control; its constructor only loads the layout declared
 * in XAML.
 */
namespace Valbetra.Dornezo.Configurator.View.Controls
{
    using System.Windows.Controls;

    /// <summary>
    /// Логика взаимодействия для BypassSettingsControl.xaml
    /// </summary>
    public partial class BypassSettingsControl : UserControl
    {
        #region constructors

        public BypassSettingsControl()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
