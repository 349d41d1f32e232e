namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// A component of the unit, shown as present or not.
    /// </summary>
    public interface IComponentViewModel
    {
        /// <summary>
        /// Has a setter so the view can mark the component as present.
        /// </summary>
        bool IsSelected { get; set; }

        string Name { get; }
    }
}
