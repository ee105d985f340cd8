/*
 * Supplies the native Android view for each casino list cell, reusing a recycled cell when the
 * list hands one back and otherwise creating a new one bound to the cell's casino.
 */
using AView = Android.Views.View;
using Xamarin.Forms.Platform.Android;
using Android.Opengl;
using Xamarin.Forms;
using Android.Content;
using Android.Views;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;
using Android.Animation;
using Android.Graphics;
using Android.Widget;
using Android.Locations;
using Xamarin.Forms.Maps.Android;
using Android.Text;
using Android.Content.Res;
using Android.Util;
using Android.Text.Method;
using Android.Support.V4.View;
using Android.Support.V4.Graphics.Drawable;
using Xamarin.Forms.Maps;
using Android.Support.V4.App;
using Android.Support.V4.Graphics;
using Rank.Gardevex.Application.Core.Themes;
using Android.Graphics.Drawables;
using Color = Xamarin.Forms.Color;

namespace Rank.Gardevex.Application.Android.Renderers.CasinoFinder
{
	public class CasinoListCellRenderer : CellRenderer
	{
		public CasinoListCellRenderer()
		{
		}

		protected override AView GetCellCore(Cell item, global::Android.Views.View convertView, global::Android.Views.ViewGroup parent, Context context)
		{
			// The as-cast gives null both when nothing was recycled and when the recycled view is
			// of another type, and either case builds a new cell.
			var reusableView = convertView as CasinoListCell;	
			var listView = parent as global::Android.Widget.ListView;
			// This is a direct cast, so a BindingContext that is not a Casino throws here.
			var casino = (Casino)item.BindingContext;

			if (reusableView != null)
			{
				reusableView.Update(casino);
			}
			else
			{
				reusableView = new CasinoListCell(casino, listView);
			}
			
			return reusableView;
		}
	}
}
