using Valbetra.Dornezo.Configurator.Model;
using Valbetra.Dornezo.Configurator.Model.Messages;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.View.Enums;
using Valbetra.Dornezo.Rtdb.Enums;
using GalaSoft.MvvmLight.Messaging;
using Valbetra.Dornezo.Configurator.View.Controls.Trend;
using Valbetra.Dornezo.Configurator.ViewModels.Settings;

namespace Valbetra.Dornezo.Configurator.ViewModels {
 public class MainTabViewModel : CitizenViewModel, IMainTabViewModel {
  public MainTabViewModel( IDiagramViewModel dvm, IBoardInfoViewModal bivm )
   : base( CitizenId.TabMain ) {
   DiagramViewModel = dvm;
   BoardInfoViewModal = bivm;
  }

  public IBoardInfoViewModal BoardInfoViewModal { get; private set; }

  public IDiagramViewModel DiagramViewModel { get; private set; }
 }
}
