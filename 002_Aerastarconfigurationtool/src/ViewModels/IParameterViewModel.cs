using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Range = Valbetra.Dornezo.Rtdb.Models.Range;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// A parameter of the board's database, with its value, its edited value and its range.
    /// </summary>
    public interface IParameterViewModel
    {
        /// <summary>
        /// Bounds that Editor is checked against.
        /// </summary>
        Range Range { get; set; }

        ParameterNames ParamName { get; }

        string Name { get; }

        string Value { get; }

        /// <summary>
        /// Text typed by the user, kept apart from Value, which shows the board's value.
        /// </summary>
        string Editor { get; set; }

        bool IsValid { get; set; }

        bool IsInvalid { get; }

        bool IsSelected { get; set; }

        IRtdbRow Row { get; }

        string Description { get; }
    }
}
