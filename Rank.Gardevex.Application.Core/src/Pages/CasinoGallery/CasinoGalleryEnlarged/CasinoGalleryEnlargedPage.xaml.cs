/*
 * Shows a gallery picture full screen, with a close icon, a panoramic-view shortcut in the
 * bottom-right corner, a secondary name line and a share icon. The navigation parameter is stored
 * before the XAML elements are built. Each time the page receives a size, its children are
 * repositioned with fluent layout calls. The root layout and the panoramic layout then apply those
 * positions. The allowed orientations are read from the view model.
 */
using System.Collections.Generic;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Pages.CasinoDetails;
using Rank.Gardevex.Application.Core.ViewModels;
using Xamarin.Forms;

using Rank.Gardevex.Application.Core.Models;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;

namespace Rank.Gardevex.Application.Core.Pages.CasinoGallery.CasinoGalleryEnlarged
{
	[ViewModelType(typeof(CasinoGalleryEnlargedViewModel))]
	public partial class CasinoGalleryEnlargedPage : PageBase
	{
		private IPlatformSpecificProvider platformSpecificProvider;

		public CasinoGalleryEnlargedPage(CasinoGalleryEnlargedPageParameter navigationParameter)
		{
			NavigationParameter = navigationParameter;
			InitializeComponent();
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);

			// Runs on every size change, such as a rotation, so all positions are recomputed
			// against the new width and height.
			UpdateLayout();
		}

		private void UpdateLayout()
		{
			// The order matters: the constraints on the children are set first, and only then do
			// the root and panoramic layouts apply them.
			this.DoLayout();
			this.RootLayout.DoLayout();
			this.ViewPanoramicLayout.DoLayout();
		}

		private void DoLayout()
		{
            RootLayout.Fill().Left().Top();

			GalleryView.Fill().Left().Top();

		    // Device.OnPlatform picks the top offset per platform: 25 on iOS, 10 on Android and 0
		    // on Windows Phone.
		    CloseIcon.Size(L.IconSize).Top(Device.OnPlatform(25, 10, 0)).Right(15);
			
			ViewPanoramicLayout.Size (110, 80).Bottom(50).Right(5);

			ViewPanoramicText.Size (80, 80);

			ViewPanoramicIcon.Size (L.IconSize).CenterY(ViewPanoramicText).After (ViewPanoramicText);

            // The name stretches horizontally only up to ViewPanoramicLayout, so the two do not
            // overlap. The share icon is then stacked above the name.
            SecondaryName.FillX(null, ViewPanoramicLayout, 0).Height(40).Bottom(40).Left(15);
			
			// Layout share icon
		    ShareIcon.Size(50, 50).Above(SecondaryName).Left(15);
        }

		[Dependency]
		public IPlatformSpecificProvider PlatformSpecificProvider
		{
			get { return platformSpecificProvider; }
			set
			{
				// If the same provider is injected again, the assignment and the change
				// notification are both skipped.
				if (platformSpecificProvider == value)
					return;

				platformSpecificProvider = value;
				OnPropertyChanged();
			}
		}
		
		public override IEnumerable<Orientation> SupportedOrientations
		{
			get
			{
				// The cast relies on ViewModel being the type named in the ViewModelType
				// attribute; any other view model type throws InvalidCastException.
				return ((CasinoGalleryEnlargedViewModel)this.ViewModel).SupportedOrientations;
			}
		}
	}

	public class CasinoGalleryEnlargedPageParameter
	{
		public CasinoGalleryEnlargedPageParameter()
		{
		}

		public CasinoDetail CasinoDetails { get; set; }
		public GalleryPictureInfo CurrentPicture { get; set; }
		public Orientation Orientation { get; set; }
	}
}
