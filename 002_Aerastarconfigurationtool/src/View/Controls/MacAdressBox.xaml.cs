/*
 * Lets the user edit a value split over six numeric boxes, and asks for confirmation before the
 * first change made after the control becomes visible. The FirstView flag holds that pending
 * question. Showing the control sets it and hiding the control clears it. Accepting the dialog
 * also clears it, so later edits in any box go through without a prompt until the control is shown
 * again. Cancelling puts the edited box back to its previous value.
 */
using System.Windows;
using System.Windows.Controls;
using C1.WPF;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for MacAdressBox.xaml
    /// </summary>
    public partial class MacAdressBox : UserControl
    {
        /// <summary>
        /// True while the next edit must be confirmed.
        /// </summary>
        bool FirstView = true;
        public MacAdressBox()
        {
            InitializeComponent();
            FirstView = false;
            // All six boxes share one handler and one flag, so a confirmation accepted in any box
            // stops the prompt for the others as well.
            data0.ValueChanged += new System.EventHandler<PropertyChangedEventArgs<double>>(Data_ValueChanged);
            data1.ValueChanged += new System.EventHandler<PropertyChangedEventArgs<double>>(Data_ValueChanged);
            data2.ValueChanged += new System.EventHandler<PropertyChangedEventArgs<double>>(Data_ValueChanged);
            data3.ValueChanged += new System.EventHandler<PropertyChangedEventArgs<double>>(Data_ValueChanged);
            data4.ValueChanged += new System.EventHandler<PropertyChangedEventArgs<double>>(Data_ValueChanged);
            data5.ValueChanged += new System.EventHandler<PropertyChangedEventArgs<double>>(Data_ValueChanged);
            IsVisibleChanged += new DependencyPropertyChangedEventHandler(MacAdressBox_IsVisibleChanged);
            
        }

       public void Data_ValueChanged(object sender, PropertyChangedEventArgs<double> e)
       {
           C1NumericBox numeric = (C1NumericBox)sender;
           if (FirstView == true)
           {
               if (CustomMessageBox.Show(Properties.Resources.Message_changing_MAC_Address, "", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.Cancel)
               {
                   // The handler is detached around the revert so that resetting the value does
                   // not re-enter this method and ask again. FirstView stays true, so the next
                   // edit prompts once more.
                   numeric.ValueChanged -= Data_ValueChanged;
                   numeric.Value = e.OldValue;
                   numeric.ValueChanged += Data_ValueChanged;                   
               }
               else
               {
                   FirstView = false;
               }
           }

       }
       public void MacAdressBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
       {
           if ((bool) e.NewValue)
           {
               FirstView = true;
           }
           else
           {
               FirstView = false;
           }
       }
    }
}
