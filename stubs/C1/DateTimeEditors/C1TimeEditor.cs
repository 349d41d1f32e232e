// Stand-in for C1.WPF.DateTimeEditors.C1TimeEditor and NullablePropertyChangedEventArgs<T>:
// a text box holding a time of day (hh:mm:ss), or none. The typed text becomes the Value on Enter
// or when the box loses the keyboard focus.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace C1.WPF.DateTimeEditors
{
    public class C1TimeEditor : TextBox
    {
        /// <summary>
        /// The text format is fixed here; C1's editor picks it by its Format property.
        /// </summary>
        private const string TimeFormat = @"hh\:mm\:ss";

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(TimeSpan?), typeof(C1TimeEditor), new PropertyMetadata(null, OnValuePropertyChanged));

        public event EventHandler<NullablePropertyChangedEventArgs<TimeSpan>> ValueChanged;

        public TimeSpan? Value
        {
            get { return (TimeSpan?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                Commit();
            base.OnKeyDown(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            Commit();
            base.OnLostKeyboardFocus(e);
        }

        private void Commit()
        {
            TimeSpan value;
            if (string.IsNullOrEmpty(Text))
                Value = null;
            else if (TimeSpan.TryParse(Text, CultureInfo.CurrentCulture, out value))
                Value = value;
            Text = Format(Value);
        }

        private static string Format(TimeSpan? value)
        {
            if (value == null)
                return string.Empty;
            return value.Value.ToString(TimeFormat, CultureInfo.CurrentCulture);
        }

        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (C1TimeEditor)d;
            editor.Text = Format((TimeSpan?)e.NewValue);

            var handler = editor.ValueChanged;
            if (handler != null)
                handler(editor, new NullablePropertyChangedEventArgs<TimeSpan> { OldValue = (TimeSpan?)e.OldValue, NewValue = (TimeSpan?)e.NewValue });
        }
    }

    /// <summary>
    /// The old and new value of a changed nullable property.
    /// </summary>
    public class NullablePropertyChangedEventArgs<T> : EventArgs
        where T : struct
    {
        public T? OldValue { get; set; }

        public T? NewValue { get; set; }
    }
}
