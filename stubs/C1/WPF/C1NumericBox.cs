// Stand-in for C1.WPF.C1NumericBox: a text box holding a number between Minimum and Maximum.
// The typed text becomes the Value on Enter or when the box loses the keyboard focus.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace C1.WPF
{
    public class C1NumericBox : TextBox
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(C1NumericBox),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValuePropertyChanged));

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(C1NumericBox), new PropertyMetadata(double.MinValue));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(C1NumericBox), new PropertyMetadata(double.MaxValue));

        public C1NumericBox()
        {
            Text = Value.ToString(CultureInfo.CurrentCulture);
        }

        public event EventHandler<PropertyChangedEventArgs<double>> ValueChanged;

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            // Values set in code are not clamped here, unlike C1's box, which keeps Value between
            // Minimum and Maximum.
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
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
            double value;
            if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
                Value = Math.Max(Minimum, Math.Min(Maximum, value));
            // Text shows Value in the culture's default number format; C1's box formats it by its
            // Format property, which this stub lacks.
            Text = Value.ToString(CultureInfo.CurrentCulture);
        }

        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (C1NumericBox)d;
            box.Text = ((double)e.NewValue).ToString(CultureInfo.CurrentCulture);

            var handler = box.ValueChanged;
            if (handler != null)
                handler(box, new PropertyChangedEventArgs<double> { OldValue = (double)e.OldValue, NewValue = (double)e.NewValue });
        }
    }
}
