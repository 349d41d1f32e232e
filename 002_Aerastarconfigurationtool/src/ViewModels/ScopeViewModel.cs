/*
 * Scope view model holding min, max and value, each raising a property change. Value also fires
 * ValueChanged, but only for changes larger than 0.01. Min and Max are never checked against each
 * other or against Value.
 */
using System;

namespace Valbetra.Dornezo.Configurator.ViewModels {
 public class ScopeViewModel : ViewModelLocal {
  private double min;
  private double max;
  private double value;

  public double Min {
   get { return min; }
   set {
    min = value;
    RaisePropertyChanged( "Min" );
   }
  }

  public double Max {
   get { return max; }
   set {
    max = value;
    RaisePropertyChanged( "Max" );
   }
  }

  public double Value {
   get { return value; }
   set {
    // Small changes are dropped entirely: from 5.0, setting 5.005 keeps 5.0 and notifies no one,
    // while setting 5.02 stores it and fires both notifications.
    if ( Math.Abs( this.value - value ) > 0.01 ) {
     this.value = value;
     RaisePropertyChanged( "Value" );
     OnValueChanged( this.value );
    }
   }
  }

  public event Action<double> ValueChanged;

  private void OnValueChanged( double val ) {
   // Copying the delegate to a local means that a subscriber leaving between the null check and
   // the call cannot cause a null invocation.
   var handler = ValueChanged;
   if ( handler != null ) {
    handler( val );
   }
  }
 }
}
