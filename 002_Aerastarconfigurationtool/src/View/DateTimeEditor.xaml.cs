/*
 * Dialog for picking a date and time. SetDateTime fills the calendar, clock and time editor, and
 * the clock follows later time edits. GetResult combines the selected date and time after the
 * dialog closes.
 */
using System;
using System.Windows;

namespace Valbetra.Dornezo.Configurator.View
{
  /// <summary>
  /// Interaction logic for DateTimeEditor.xaml
  /// </summary>
  public partial class DateTimeEditor : Window
  {
    public DateTimeEditor()
    {
      InitializeComponent();
    }

    public void SetDateTime(DateTime dt)
    {
      calendar.SelectedDate = dt;
      var time = dt.TimeOfDay;
      clock.Update(time);
      timeEditor.Value = time;
    }

    private void TimeEditorValueChanged(object sender, C1.WPF.DateTimeEditors.NullablePropertyChangedEventArgs<TimeSpan> e)
    {
      // A cleared time editor shows midnight on the clock.
      clock.Update(e.NewValue ?? new TimeSpan(0, 0, 0, 0));
    }

    public DateTime GetResult()
    {
      // A missing date or time falls back to now. Seconds are kept but milliseconds are dropped,
      // and the result's Kind is Unspecified.
      var date = calendar.SelectedDate ?? DateTime.Now;
      var time = timeEditor.Value ?? DateTime.Now.TimeOfDay; 
      return new DateTime(date.Year,date.Month,date.Day,time.Hours,time.Minutes,time.Seconds);
    }

    private void CancelClick(object sender, RoutedEventArgs e)
    {
      // Setting DialogResult throws unless the window was opened with ShowDialog.
      DialogResult = false;
      Close();
    }

    private void OkClick(object sender, RoutedEventArgs e)
    {
      DialogResult = true;
      Close();
    }
  }
}
