/*
 * Shared view-model base that only forwards property notifications to MvvmLight. It marks the
 * property-name parameters as not localizable and the class and its ToString as localizable.
 */
using System.ComponentModel;
using GalaSoft.MvvmLight;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    [Localizable(true)]
    public class ViewModelLocal : ViewModelBase
    {
        [Localizable(false)]
        protected override void RaisePropertyChanged(string propertyName)
        {
            base.RaisePropertyChanged(propertyName);
        }

        [Localizable(false)]
        protected override void RaisePropertyChanging(string propertyName)
        {
            base.RaisePropertyChanging(propertyName);
        }

        [Localizable(true)]
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
