using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for BoardInfoView.xaml
    /// </summary>
    public partial class BoardInfoView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; there is no code-behind logic.
        /// </summary>
        public BoardInfoView()
        {
            InitializeComponent();
        }
    }
}
