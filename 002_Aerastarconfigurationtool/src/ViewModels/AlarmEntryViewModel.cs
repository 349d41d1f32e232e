/*
 * View model for one alarm entry, holding its identity, texts, timestamp and a hidden flag.
 * sIsHide turns that flag into one of two localized resource strings for display.
 */
using System;

using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Rtdb.Logs;

namespace Valbetra.Dornezo.Configurator.ViewModels {
 public class AlarmEntryViewModel : ViewModelLocal {

  public AlarmId ID { get; set; }

  public string Name { get; set; }

  public string Description { get; set; }

  public string FullDescription { get; set; }

  public DateTime TimeStamp { get; set; }

  public bool IsHide { get; set; }

  /// <summary>
  /// Computed on each read, and IsHide raises no change notification, so bindings to this text are
  /// not refreshed automatically.
  /// </summary>
  public string sIsHide {
   get {
    if ( IsHide )
     return Resources.Alarms_true;
    return Resources.Alarms_false;
   }
  }
 }
}
