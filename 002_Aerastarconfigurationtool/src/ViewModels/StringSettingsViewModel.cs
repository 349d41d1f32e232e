/*
 * Bindable text setting in which Value starts empty and IsEnabled starts true. Each setter raises
 * PropertyChanged for its own property.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
	public class StringSettingViewModel : ViewModelLocal
	{
		private string val = "";

		public string Value
		{
			get { return val; }
			set { val = value; RaisePropertyChanged(() => Value); }
		}

		private bool isEnabled = true;

		public bool IsEnabled
		{
			get { return isEnabled; }
			set { isEnabled = value; RaisePropertyChanged(() => IsEnabled); }
		}
	}
}
