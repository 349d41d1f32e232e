/*
 * A read-only value/title pair for one choice of an enum selector. It is filled by Init after
 * parameterless construction, which lets EnumViewModelManager create items generically;
 * Di1ItemViewModel is the item type for digital input 1.
 */
using Valbetra.Dornezo.Configurator.Models;


namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public abstract class EnumItemViewModel<T> : IEnumItemViewModel<T>
    {
        #region Value

        private T value;

        public T Value
        {
            get
            {
                return value;
            }
        }

        #endregion Value

        #region Title

        private string title;

        public string Title
        {
            get
            {
                return title;
            }
        }

        #endregion Title

        public virtual void Init(T itemValue, string itemTitle)
        {
            value = itemValue;
            title = itemTitle;
        }
    }

    public class Di1ItemViewModel : EnumItemViewModel<DigitalInput1Kind>
    {
    }         
}
