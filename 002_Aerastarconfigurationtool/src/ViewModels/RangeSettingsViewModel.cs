/*
 * Bindable numeric setting with bounds, an exponent and an enabled flag, where each setter stores
 * its value and raises PropertyChanged. Setting Value also notifies ValueString, which formats the
 * number with ValueFormat ("0" by default, so 12.6 shows as "13").
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
	public class RangeSettingViewModel : ViewModelLocal
	{
		public RangeSettingViewModel()
		{
			ValueFormat = "0";
		}

		/// <summary>
		/// Defaults to 1. This class only stores it and never applies it to Value.
		/// </summary>
		private double exp = 1.0;

		public double Exponent
		{
			get { return exp; }
			set { exp = value; RaisePropertyChanged(() => Exponent); }
		}

         private double min;

		 public double Minimum
		 {
			 get { return min; }
			 set { min = value; RaisePropertyChanged(() => Minimum); }
		 }

		 private double max;

		 public double Maximum
		 {
			 get { return max; }
			 set { max = value; RaisePropertyChanged(() => Maximum); }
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

		 /// <summary>
		 /// Changing the format raises no notification, so ValueString refreshes only on the next
		 /// Value change.
		 /// </summary>
		 public string ValueFormat
		 {
			 get;
			 set;
		 }

		 public string ValueString
		 {
			 get { return val.ToString(ValueFormat); }
		 }

		 private bool isEnabled;

		public bool IsEnabled
		{
			get { return isEnabled; }
			set { isEnabled = value; RaisePropertyChanged(() => IsEnabled); }
		}
	}
}
