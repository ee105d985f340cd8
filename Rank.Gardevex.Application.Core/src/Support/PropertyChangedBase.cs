using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Rank.Gardevex.Application.Core.Support
{
	/// <summary>
	/// Change notification for view models and bindable models: by name, by caller or by a
	/// property expression.
	/// </summary>
	public abstract class PropertyChangedBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
		{
			var changed = PropertyChanged;
			if (changed != null)
			{
				changed(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
		{
			RaisePropertyChanged(property.GetPropertyName());
		}
	}
}
