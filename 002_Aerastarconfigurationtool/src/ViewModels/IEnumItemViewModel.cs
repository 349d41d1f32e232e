namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// An item of a list of enum values, with its title.
    /// </summary>
    public interface IEnumItemViewModel<T>
    {
        T Value { get; }

        string Title { get; }

        /// <summary>
        /// Value and Title have no setters, so this method sets both after creation.
        /// </summary>
        void Init(T value, string title);
    }
}
