/*
 * Lays out the play page in code with fluent size and position calls instead of XAML layout. The
 * constructor gives each control its size and a first position, stacking them from the header
 * down. Texts with automatic height call LayoutDependants when they load, which places every
 * control below them again and then sizes the background and scroll content to the measured
 * content height.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Play
{
    [ViewModelType(typeof(PlayViewModel))]
    public partial class PlayPage : PageBase
    {
        /// <summary>
        /// Shared sizes: header height, the gap between stacked blocks, and the side margin.
        /// </summary>
        private const int HeaderHeight = 45;
        private const int VerticalSpacing = 20;
        private const int HorizontalSpacing = 18;

        public PlayPage()
        {
            var screenWidth = Theme.Current.ScreenSize.Width;

            InitializeComponent();

            // Taller than the page by five header heights, e.g. a 600 page height gives 825.
            Background.FillX().Height(Theme.Current.PageSize.Height + HeaderHeight*5).Top();
            Header.FillX().Height(HeaderHeight).Top();
            MenuButton.Size(HeaderHeight, 20).Left(10).CenterY(Header);
            TitleText.FillX().Height(30).CenterY(Header);
            PromotionsButton.Size(30, 30).Top(15).Left(65).CenterY(TitleText);

            // Fills the page height under the header, e.g. 600 - 45 = 555.
            Scroll.FillX().Height(Theme.Current.PageSize.Height - HeaderHeight).Below(Header);

            InitialText.FillX(HorizontalSpacing).Height(L.AutoSize).Top(20).Left(HorizontalSpacing);

			// The measured height is only known once the text loads, so everything below it is
			// placed again then.
			InitialText.Loaded += (sender, args) =>
			{
				LayoutDependants();
			};

            DownloadButton.FillX(HorizontalSpacing + 5).Height(55).BelowPrev(20);

            SomeGamesText.FillX(30).Height(L.AutoSize).BelowPrev(20).Left(HorizontalSpacing);

            SomeGamesText.Loaded += (sender, args) =>
            {
                LayoutDependants();
            };

            Separator1.FillX().Height(2).BelowPrev(VerticalSpacing).Left(Padding.Left);

            CleopatraImage.Size(100,68).BelowPrev(VerticalSpacing).Left(HorizontalSpacing);
            CleopatraTitle.Width(100).Height(L.AutoSize);

            // The text width leaves 120 plus both side margins, e.g. a 375 wide screen gives 375 -
            // 120 - 36 = 219.
            CleopatraText.Width(screenWidth - 120 - 2 * HorizontalSpacing).Height(L.AutoSize);

            CleopatraText.Loaded += (sender, args) =>
            {
                LayoutDependants();
            };

            Separator2.FillX().Height(2).BelowPrev(VerticalSpacing).Left(Padding.Left);


            LiveRouletteImage.Size(100, 68).BelowPrev(VerticalSpacing).Left(HorizontalSpacing);
            LiveRouletteTitle.Width(100).Height(L.AutoSize);

            LiveRouletteText.Width(screenWidth - 120 - 2 * HorizontalSpacing).Height(L.AutoSize);

            LiveRouletteText.Loaded += (sender, args) =>
            {
                LayoutDependants();
            };

            Separator3.FillX().Height(2).BelowPrev(VerticalSpacing).Left(Padding.Left);

            BlackjackImage.Size(100, 68).BelowPrev(VerticalSpacing).Left(HorizontalSpacing);
            BlackjackTitle.Width(100).Height(L.AutoSize);

            BlackjackText.Width(screenWidth - 120 - 2 * HorizontalSpacing).Height(L.AutoSize);

            BlackjackText.Loaded += (sender, args) =>
            {
                LayoutDependants();
            };

            Indicator.Fill();
        }

        /// <summary>
        /// Steps run from top to bottom, because each BelowPrev position depends on where the
        /// control before it has just been placed.
        /// </summary>
        private void LayoutDependants()
        {
            DownloadButton.BelowPrev(20);

            SomeGamesText.BelowPrev(20);
            Separator1.BelowPrev(VerticalSpacing);

            CleopatraImage.BelowPrev(VerticalSpacing).Left(HorizontalSpacing);
            CleopatraTitle.BelowPrev(5).Left(HorizontalSpacing);
            // The text sits 18 below the separator and 9 to the right of its image, beside the
            // image and title rather than under them.
            CleopatraText.Below(Separator1, 18).After(CleopatraImage, 9);
            // Whichever of title or text is taller decides where the next separator goes.
            Separator2.BelowAll(new View[] { CleopatraTitle, CleopatraText }, VerticalSpacing);

            LiveRouletteImage.BelowPrev(VerticalSpacing).Left(HorizontalSpacing);
            LiveRouletteTitle.BelowPrev(5).Left(HorizontalSpacing);
            LiveRouletteText.Below(Separator2, 18).After(LiveRouletteImage, 9);
            Separator3.BelowAll(new View[] { LiveRouletteTitle, LiveRouletteText }, VerticalSpacing);

            BlackjackImage.BelowPrev(VerticalSpacing).Left(HorizontalSpacing);
            BlackjackTitle.BelowPrev(5).Left(HorizontalSpacing);
            BlackjackText.Below(Separator3, 18).After(BlackjackImage, 9);

            // This runs after all controls are placed so the measured content height includes
            // them.
            Background.Height(ScrollContent.ActualHeight());
            ScrollContent.FillX().Height(ScrollContent.ActualHeight()).Top(0);
            ScrollContent.DoLayout();
        }
    }
}
