using Rank.Gardevex.Application.Android.Renderers.CasinoFinder;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls;
using Xamarin.Forms;

// The casino finder's renderers with the controls they render.
[assembly: ExportRenderer(typeof(GalleryControl), typeof(GalleryControlRenderer))]
[assembly: ExportRenderer(typeof(SearchMap), typeof(SearchMapRenderer))]
[assembly: ExportCell(typeof(NativeCasinoListCell), typeof(CasinoListCellRenderer))]
[assembly: ExportRenderer(typeof(MapOverlayImageControl), typeof(MapOverlayImageControlRenderer))]
