/*
 * Bindable numeric setting without bounds. Setting Value also raises a notification for
 * ValueString, the value formatted with ValueFormat ("0" by default, so 2.4 reads "2"). IsEnabled
 * starts true, and changing ValueFormat sends no notification.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
	public class ValuveSettingViewModel : ViewModelLocal
	{
		public ValuveSettingViewModel()
		{
			ValueFormat = "0";
		}

		private double val;

		public double Value
		{
			get { return val; }
			set
			{
				val = value;
				RaisePropertyChanged(() => Value);
				RaisePropertyChanged(() => ValueString);
			}
		}

		public string ValueFormat
		{
			get;
			set;
		}

		public string ValueString
		{
			get { return val.ToString(ValueFormat); }
		}

		private bool isEnabled = true;

		public bool IsEnabled
		{
			get { return isEnabled; }
			set { isEnabled = value; RaisePropertyChanged(() => IsEnabled); }
		}
	}
}
