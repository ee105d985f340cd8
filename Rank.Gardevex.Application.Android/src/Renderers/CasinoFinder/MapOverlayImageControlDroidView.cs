using Android.Content;
using Android.Widget;

namespace Rank.Gardevex.Application.Android.Renderers.CasinoFinder
{
	/// <summary>
	/// Native view of a map overlay image: shows the bundled drawable named by Source.
	/// </summary>
	public class MapOverlayImageControlDroidView : ImageView
	{
		private string _source;

		public MapOverlayImageControlDroidView(Context context) : base(context)
		{
		}

		/// <summary>
		/// A drawable name such as "pin"; a name no drawable has clears the image.
		/// </summary>
		public string Source
		{
			get { return _source; }
			set
			{
				_source = value;
				SetImageResource(Resources.GetIdentifier(value, "drawable", Context.PackageName));
			}
		}
	}
}
