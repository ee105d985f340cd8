/*
 * Wraps a ListItemControl as a list cell, binding its UnFavouriteOpen one-way to the row's Casino
 * so the control follows the model.
 */
using Xamarin.Forms;

using Unity;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.TabPages;

namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls
{
	public class ListItemCell : ViewCell
	{
		public ListItemCell ()
		{
			var control = new ListItemControl();

			control.SetBinding (ListItemControl.UnFavouriteOpenProperty, (Model.Casino vm) => vm.UnFavouriteOpen, BindingMode.OneWay);

			View = control;
		}
	}
}
