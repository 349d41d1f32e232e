/*
 * Shows CO2 or VOC readings from a DiagramViewModel by switching tooltips and three level
 * indicators. It follows whatever DiagramViewModel is its DataContext and listens to its
 * PropertyChanged events. Any property change refreshes the tooltips from IsCo2. A CO2Value change
 * turns on co2house and picks the visible level indicators from three fixed thresholds.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Valbetra.Dornezo.Configurator.ViewModels; 

namespace Valbetra.Dornezo.Configurator.View.Controls
{
  /// <summary>
  /// Interaction logic for DiagramControl.xaml
  /// </summary>
  public partial class DiagramControl : UserControl
  {
    /// <summary>
    /// Holds the view model currently subscribed to, so its handler can be removed when the
    /// DataContext changes.
    /// </summary>
    private DiagramViewModel diagramVm;
    /// <summary>
    /// Thresholds 600, 800 and 1200 split CO2Value into four bands; nothing in this class changes
    /// them.
    /// </summary>
    private uint levelBoard1 = 600;
    private uint levelBoard2 = 800;
    private uint levelBoard3 = 1200;

    public DiagramControl()
    {
      InitializeComponent();
      this.DataContextChanged += DiagramControl_DataContextChanged;
    }

    /// <summary>
    /// Unsubscribing from the old view model first stops a replaced DataContext from still driving
    /// this control. A DataContext that is not a DiagramViewModel leaves diagramVm null and nothing
    /// subscribed.
    /// </summary>
    private void DiagramControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (diagramVm != null)
        diagramVm.PropertyChanged -= DiagramVm_PropertyChanged;
      diagramVm = this.DataContext as DiagramViewModel;
      if (diagramVm != null)
        diagramVm.PropertyChanged += DiagramVm_PropertyChanged;
    }

    private void DiagramVm_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Tooltips are refreshed on every property change, not just IsCo2, so they match the current
      // mode whichever property fired.
      if (!diagramVm.IsCo2)
      {
        co2Icon.ToolTip = Properties.Resources.Diagram_VOCLevelsHint;
        co2Value.ToolTip = Properties.Resources.Diagram_VOCValueHint;
      }
      else
      {
        co2Icon.ToolTip = Properties.Resources.Diagram_CO2LevelsHint;
        co2Value.ToolTip = Properties.Resources.Diagram_CO2ValueHint;
      }

      if (e.PropertyName == "CO2Value")
      {
        co2house.IsEnabled = true;

        // Indicators fill from co2level3 upward. For example, 700 shows level3 only, 900 shows
        // level2 and level3, and 1300 shows all three. A value of 600 or below hides all, because
        // the first test is strictly greater than 600.
        if (diagramVm.CO2Value > levelBoard1 && diagramVm.CO2Value < levelBoard2)
        {
          co2level1.Visibility = System.Windows.Visibility.Hidden;
          co2level2.Visibility = System.Windows.Visibility.Hidden;
          co2level3.Visibility = System.Windows.Visibility.Visible;
        }
        else if (diagramVm.CO2Value >= levelBoard2 && diagramVm.CO2Value < levelBoard3)
        {
          co2level1.Visibility = System.Windows.Visibility.Hidden;
          co2level2.Visibility = System.Windows.Visibility.Visible;
          co2level3.Visibility = System.Windows.Visibility.Visible;
        }
        else if (diagramVm.CO2Value >= levelBoard3)
        {
          co2level1.Visibility = System.Windows.Visibility.Visible;
          co2level2.Visibility = System.Windows.Visibility.Visible;
          co2level3.Visibility = System.Windows.Visibility.Visible;
        }
        else
        {
          co2level1.Visibility = System.Windows.Visibility.Hidden;
          co2level2.Visibility = System.Windows.Visibility.Hidden;
          co2level3.Visibility = System.Windows.Visibility.Hidden;
        }
      }
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
    }
  }

}
