// Stand-in for MVVM Light's ViewModelBase (V4 shapes): raises PropertyChanged/PropertyChanging synchronously.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace GalaSoft.MvvmLight
{
    public abstract class ViewModelBase : INotifyPropertyChanged, INotifyPropertyChanging
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// This stub does no name check, unlike MVVM Light, which in debug builds throws when the
        /// name is not a public property.
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void RaisePropertyChanging(string propertyName)
        {
            var handler = PropertyChanging;
            if (handler != null)
                handler(this, new PropertyChangingEventArgs(propertyName));
        }

        protected virtual void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
                throw new ArgumentNullException("propertyExpression");

            var body = propertyExpression.Body as MemberExpression;
            if (body == null)
                throw new ArgumentException("The expression must name a property.", "propertyExpression");

            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(body.Member.Name));
        }
    }
}
