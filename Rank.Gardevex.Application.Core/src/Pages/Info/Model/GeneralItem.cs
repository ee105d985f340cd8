/*
 * Adds a DefaultOpen flag to the contract GeneralItem and raises PropertyChanged only when the
 * flag actually changes, so bound views can react.
 */
using Rank.API.Contracts.Data;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Rank.Gardevex.Application.Core.Pages.Info.Model
{
	public class GeneralItem : Rank.API.Contracts.Data.GeneralItem, INotifyPropertyChanged
	{
		public GeneralItem ()
		{
		}

		bool _defaultOpen;

		public bool DefaultOpen
		{
			get
			{
				return _defaultOpen;
			}
			set
			{
				if (_defaultOpen != value)
				{
					_defaultOpen = value;
					RaisePropertyChanged();
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// CallerMemberName supplies the caller's name, such as "DefaultOpen" from that setter; the
		/// handler is read once into a local before the null check.
		/// </summary>
		public void RaisePropertyChanged([CallerMemberName]string propertyName = null)
		{
			var changed = PropertyChanged;
			if (changed != null)
			{
				changed(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
