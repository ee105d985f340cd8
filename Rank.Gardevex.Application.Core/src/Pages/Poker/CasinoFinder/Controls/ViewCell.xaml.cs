/*
 * Each casino row wraps a ListItemControl whose UnFavouriteOpen state is bound two-way to the
 * row's Casino, so changes go back to it.
 */
namespace Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.Controls
{
    using Xamarin.Forms;
    using Model;

    public class ListItemCell : ViewCell
    {
        public ListItemCell()
        {
            var control = new ListItemControl();
            control.SetBinding(ListItemControl.UnFavouriteOpenProperty, new Binding(nameof(Casino.UnFavouriteOpen), BindingMode.TwoWay));
            View = control;
        }
    }
}
