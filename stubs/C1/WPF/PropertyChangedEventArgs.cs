// Stand-in for C1.WPF.PropertyChangedEventArgs<T>: the old and new value of a changed property.
using System;

namespace C1.WPF
{
    public class PropertyChangedEventArgs<T> : EventArgs
    {
        public T OldValue { get; set; }

        public T NewValue { get; set; }
    }
}
