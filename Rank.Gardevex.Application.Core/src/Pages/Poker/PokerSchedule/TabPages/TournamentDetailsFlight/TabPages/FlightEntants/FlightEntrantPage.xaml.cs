/*
 * Code-behind for the page that lists a flight's entrants. The constructor stores the navigation
 * parameter, builds the XAML views, then places each named view with chained layout helpers. From
 * top to bottom it stacks the header, the game name label, a separator, the column heading grid, a
 * second separator and the entrant list. Rows use EntrantItemCell with a row height that depends
 * on the platform. EntrantCount is a bindable value that raises a change notification only when it
 * actually changes.
 */
using MetroLog;
using Unity;
using Rank.API.Contracts;
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.Pages.Poker;
using Rank.Gardevex.Application.Core.Pages.WebPromotion;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages.FlightEntants
{
    [ViewModelType(typeof(FlightEntrantViewModel))]
    public partial class FlightEntrantPage : PageBase
    {
        public int HeaderHeight = 45;
        public  FlightEntrantPage(FlightEntrantPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;

            // This must run before the layout calls below, because it creates RootLayout, Header
            // and the other named views; calling Fill on them earlier would hit null fields.
            InitializeComponent();

            RootLayout.Fill();
            Background.Fill();
            BackgroundOverlay.Fill();

            Header.FillX().Height(HeaderHeight).Top();
            MenuButton.Size(45, 20).Left(10).CenterY(Header);
            TitleText.FillX().Height(30).CenterY(Header);
            PromotionsButton.Size(30, 30).Left(60).Top(15).CenterY(TitleText);

            // assumedNameLength is fixed at 22, so the test below always passes and titleLineCount is always 2;
            // GameNamelbl ends up 80 high on iOS and 64 on Android and Windows Phone.
            int assumedNameLength = 22;
            int titleLineCount = 1;
            if (assumedNameLength > 21)
            {
                titleLineCount = 2;
            }
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
            // rows are 30 high on iOS and 20 elsewhere.
            var listCellHeight = Device.OnPlatform(30, 20, 20);
            EntrantListView.RowHeight = listCellHeight;

            EntrantListView.ItemTemplate = new DataTemplate(typeof(EntrantItemCell));
            
            GameNamelbl.Fill(padding: 7.5).Height(Device.OnPlatform(titleLineCount*40, titleLineCount*32, titleLineCount*32)).Below(Header, 15).Left(15);
            separatorLine.FillX().Height(5).Left(15).Below(GameNamelbl, 5);

            EmptyEntrantGame.FillX(padding: 10).Height(60).Below(separatorLine, 30);


            GridLayout.Fill().Below(separatorLine, 10).Height(20).Left(15);
            separatorLineGridHeading.FillX().Height(5).Left(15).Below(GridLayout, 2);

            EntrantListView.SeparatorColor = Color.Aqua;
            // The list takes the full width and a height bounded by the heading separator with 10
            // padding, so its size does not depend on how many entrants there are.
            EntrantListView.FillX().FillY(separatorLineGridHeading, padding: 10).Below(separatorLineGridHeading);
            // Android and Windows Phone indent the list by 15 to line up with the labels above it;
            // iOS does not indent it.
            EntrantListView.Left(Device.OnPlatform(0, 15, 15)) ;

            EntrantListView.Loaded += (s, e) => { };
        }

        int entrantCount;
        /// <summary>
        /// Assigning the value it already holds returns early, so bindings are not refreshed
        /// needlessly.
        /// </summary>
        public int EntrantCount
        {
            get
            {
                return entrantCount;
            }
            set
            {
                if (entrantCount == value)
                {
                    return;
                }

                entrantCount = value;
                OnPropertyChanged(nameof(EntrantCount));
            }
        }

        /// <summary>
        /// The list height grows with the entrant count, each row taking the cell height plus 5:
        /// for example, 10 entrants with 30-high cells give 10 * 35 = 350. currentFlightEntrants
        /// must not be null, since its Count is read directly.
        /// </summary>
        void LayoutEntrantListiOS(FlightEntrantPageParameter navigationParameter, int listCellHeight)
        {
            listCellHeight = listCellHeight + 5;
            EntrantListView.FillX().Height(navigationParameter.currentFlightEntrants.Count * listCellHeight).Below(separatorLineGridHeading);
        }

        /// <summary>
        /// This uses the same fill-below-separator layout that the constructor applies.
        /// </summary>
        void LayoutEntrantListAndroid()
        {
            EntrantListView.FillX().FillY(separatorLineGridHeading, padding: 10).Below(separatorLineGridHeading);
        }

    }
}
