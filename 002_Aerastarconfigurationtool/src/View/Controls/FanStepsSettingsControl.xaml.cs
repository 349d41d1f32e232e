/*
 * Code-behind for the fan steps settings control; the constructor only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
namespace Valbetra.Dornezo.Configurator.View.Controls
{
	/// <summary>
	/// Interaction logic for FanStepsSettingsControl.xaml
	/// </summary>
	public partial class FanStepsSettingsControl : UserControl
	{
		public FanStepsSettingsControl()
		{
			InitializeComponent();
		}
	}

}
