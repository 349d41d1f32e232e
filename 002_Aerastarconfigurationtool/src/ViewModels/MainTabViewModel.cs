using Valbetra.Dornezo.Configurator.Policy;
using GalaSoft.MvvmLight.Messaging;

namespace Valbetra.Dornezo.Configurator.ViewModels {
 /// <summary>
 /// Main tab view model registered under the TabMain citizen id. It holds the diagram and
 /// board-info view models supplied to its constructor.
 /// </summary>
 public class MainTabViewModel : CitizenViewModel, IMainTabViewModel {
  public MainTabViewModel( IDiagramViewModel dvm, IBoardInfoViewModal bivm )
   : base( CitizenId.TabMain ) {
   DiagramViewModel = dvm;
   BoardInfoViewModal = bivm;
  }

  /// <summary>
  /// Private setters fix both references after construction, and null arguments are stored as
  /// given.
  /// </summary>
  public IBoardInfoViewModal BoardInfoViewModal { get; private set; }

  public IDiagramViewModel DiagramViewModel { get; private set; }
 }
}
