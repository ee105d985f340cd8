/*
 * Code-behind for the package experience page. It stores the navigation parameter and loads the
 * XAML, then positions the named elements in code, top to bottom: root, background and overlay
 * over the whole page, a header 60 high with back icon and title, a separator 4 high, a casino
 * name row 40 high, and a scroll area filling what remains, with InfoContainer and Indicator
 * placed over it.
 */
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Rank.Gardevex.Application.Core.Pages.PackageExperience.Controls;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Themes;

namespace Rank.Gardevex.Application.Core.Pages.PackageExperience
{
	[ViewModelType(typeof (PackageExperienceViewModel))]
	public partial class PackageExperiencePage : PageBase
	{

	    private const int LabelHeight = 85;

		public PackageExperiencePage(PackageExperienceParameter navigationParameter)
		{

		    NavigationParameter = navigationParameter;
			InitializeComponent();

		    // Layout 
		    L.Fill(RootLayout);
		    L.Fill(Background);
		    L.Fill(BackgroundOverlay);

		    L.Height(L.Top(L.FillX(Header), 0), 60);
		    L.CenterY(L.Left(L.Size(BackIcon, L.IconSize), 5), Header);
		    L.CenterY(L.Height(L.FillX(TitleText, BackIcon, null, 5), 30), Header);
	        // The truncation width is read from the rect set on the line above, so it must follow
	        // that layout call.
	        TitleText.TruncateToWidth = L.Rect(TitleText).Width;

		    L.Below(L.Height(L.FillX(TopSeparatorLine), 4), Header);

            L.Below(L.Height(L.FillX(CasinoName), 40), TopSeparatorLine, 15);
            L.Below(L.FillY(L.FillX(Scroll), CasinoName, null, 10), CasinoName, 15);

            L.Top(L.Below(L.FillX(L.FillY(InfoContainer, Scroll)), CasinoName), 0);

            L.Fill(Indicator);
        }

        /// <summary>
        /// These are derived from screen width: at 400 wide, the margin is 12, the client width
        /// 376, the image width 112.8 and the image height 84.6.
        /// </summary>
        private static readonly double Margin = Theme.Current.ScreenSize.Width* 0.03;
        private static readonly double ClientWidth = Theme.Current.ScreenSize.Width - (2 * Margin);
        private static readonly double ImageWidth = ClientWidth * 0.3;
        private static readonly double ImageHeight = ImageWidth * 3 / 4;
	}
}
