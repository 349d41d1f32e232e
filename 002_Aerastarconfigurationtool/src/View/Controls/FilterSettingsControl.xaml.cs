namespace Valbetra.Dornezo.Configurator.View.Controls
{
    using System.Windows.Controls;

    /// <summary>
    /// Данный элемент UI пользовательского интерфейса предназначен для отображения параметров фильтра.
    /// </summary>
    public partial class FilterSettingsControl : UserControl
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="FilterSettingsControl"/>.
        /// </summary>
        public FilterSettingsControl()
        {
            // Builds the layout from the XAML; the control keeps no state of its own in code.
            this.InitializeComponent();
        }
    }
}
