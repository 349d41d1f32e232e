/*
 * Code-behind for a settings user control that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    public partial class DateTimeSettingsControl : UserControl
    {
        public DateTimeSettingsControl()
        {
            this.InitializeComponent();
        }
    }
}
