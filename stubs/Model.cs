// Stand-in for the outside WAF library (System.Waf.Foundation), which no package registry serves:
// only its Model base class, with the members this library calls.
using System.ComponentModel;
using System.Linq.Expressions;

namespace System.Waf.Foundation
{
    /// <summary>
    /// Base class of the observable models: raises PropertyChanged for a property name.
    /// </summary>
    public abstract class Model : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Takes the name from the member the lambda reads, as in () => Name.
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }
}
