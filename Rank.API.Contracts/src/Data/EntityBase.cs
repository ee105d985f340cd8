/*
 * Raises PropertyChanged by name or from a lambda naming the property; both paths reach one event.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Rank.API.Contracts.Data
{
    /// <summary>
    /// Base of the entities that tell their listeners when a property changes.
    /// </summary>
    public abstract class EntityBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            // The body must be a member access such as () => Name; anything else throws
            // InvalidCastException.
            RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }
}
