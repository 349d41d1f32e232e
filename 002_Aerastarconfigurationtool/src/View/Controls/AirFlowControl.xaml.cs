/*
 * Code-behind that highlights one of three borders to match the selection reported by its view
 * model. Assigning ViewModel sets the data context and subscribes to the view model's Selected
 * event. Each event first clears all three borders, then frames the chosen one. At most one border
 * stays highlighted, and None leaves all of them cleared.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.View.Controls {
    /// <summary>
    /// Interaction logic for AirFlowControl.xaml
    /// </summary>
    public partial class AirFlowControl {
        public AirFlowControl() {
            InitializeComponent();
        }

        private void afvm_Selected( AirFlowSelection obj ) {
            ClearStyle( brdImage );
            ClearStyle( brdPair );
            ClearStyle( brdSpeed );

            // An undefined enum value throws, but only after all three borders have already been
            // cleared.
            switch ( obj ) {
                case AirFlowSelection.Image:
                    SetStyle( brdImage );
                    break;
                case AirFlowSelection.Pair:
                    SetStyle( brdPair );
                    break;
                case AirFlowSelection.Speed:
                    SetStyle( brdSpeed );
                    break;
                case AirFlowSelection.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException( "obj" );
            }
        }

        private void SetStyle( Border brdr ) {
            brdr.BorderThickness = new Thickness( 1.0 );
            // A negative margin lets the one-unit frame extend five units beyond the border's
            // layout slot on every side, so its content is not pushed inward.
            brdr.Margin = new Thickness( -5.0 );
        }

        private void ClearStyle( Border brdr ) {
            brdr.BorderThickness = new Thickness( 0.0, 0.0, 0.0, 0.0 );
            brdr.Margin = new Thickness( 0.0, 0.0, 0.0, 0.0 );
        }

        public AirFlowViewModel ViewModel {
            // The getter reads back through DataContext, so it yields null if DataContext is later
            // replaced by an object of another type.
            get { return DataContext as AirFlowViewModel; }
            set {
                DataContext = value;
                // A subscription is added on every assignment, and no handler is removed from a
                // previously assigned view model.
                value.Selected += afvm_Selected;
            }
        }
    }
}
