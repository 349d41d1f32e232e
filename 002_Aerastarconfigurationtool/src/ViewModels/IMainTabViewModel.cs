namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// View model of the main tab: the board information and the unit diagram.
    /// </summary>
    public interface IMainTabViewModel
    {
        /// <summary>
        /// Panel with the board's information, programs and components.
        /// </summary>
        IBoardInfoViewModal BoardInfoViewModal { get; }

        IDiagramViewModel DiagramViewModel { get; }
    }
}
