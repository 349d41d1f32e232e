/*
 * Preselects the language combo box entry whose Tag string equals the saved UICulture setting. The
 * first match wins, and if nothing matches the selection set by the markup stays.
 */
using System.Windows.Controls;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for HelpTabControl.xaml
    /// </summary>
    public partial class HelpTabControl : UserControl
    {
        public HelpTabControl()
        {
            this.InitializeComponent();

            // The foreach casts each item to ComboBoxItem, and the Tag cast throws
            // InvalidCastException for a non-string Tag. A null Tag simply never matches.
            foreach (ComboBoxItem item in this.LanguageComboBox.Items)
            {
                if (((string)item.Tag) == Settings.Default.UICulture)
                {
                    this.LanguageComboBox.SelectedItem = item;
                    break;
                }
            }            
        }
    }
}
