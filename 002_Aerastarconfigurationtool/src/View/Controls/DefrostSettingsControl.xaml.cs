/*
 * Code-behind for the defrost settings control; the constructor only loads the layout defined in
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Логика взаимодействия для DefrostSettingsControl.xaml
    /// </summary>
    public partial class DefrostSettingsControl : UserControl
    {
        public DefrostSettingsControl()
        {
            InitializeComponent();
        }
    }
}
