using System.Windows;
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Данный элемент UI пользовательского интерфейса предназначен для отображения параметров блоков.
    /// </summary>
    public partial class UnitSettingsControl : UserControl
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="UnitSettingsControl"/>.
        /// </summary>
        public UnitSettingsControl()
        {
            // Builds the layout from the XAML; the control keeps no state of its own in code.
            this.InitializeComponent();
        }
    }
}
