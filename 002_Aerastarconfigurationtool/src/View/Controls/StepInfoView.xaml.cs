using System.Windows.Controls;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Represents view with information about step number.
    /// </summary>
    public partial class StepInfoView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the StepInfoView.
        /// </summary>
        public StepInfoView()
        {
            this.InitializeComponent();

            // The view creates its own view model with the default caption, replacing any
            // DataContext inherited from the parent.
            this.DataContext = new StepInfoViewModel() { Message = Valbetra.Dornezo.Configurator.Properties.Resources.StepInfoView_DefaultCaption };
        }

        /// <summary>
        /// Gets projected local view model.
        /// </summary>
        public StepInfoViewModel ViewModel
        {
            // Returns null if DataContext is later set to an object of another type.
            get { return this.DataContext as StepInfoViewModel; }
        }
    }
}
