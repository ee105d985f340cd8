/*
 * Lays out the casino finder's map tab by hand. The constructor places each named child relative
 * to the header, drawer and root layout, Initialize re-lays the map whenever the close icon's
 * visibility changes, and InitializeSubscribe sends keyboard-dismiss messages to the header on the
 * main thread. The sizes used here and exposed to other code are computed once by the static
 * constructor: a per-platform drawer height, a drawer item width, and a full-screen-width list
 * item with a 16:9 height. The constructor reads DrawerHeight, which the static constructor sets
 * before any instance is created.
 */
namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.TabPages
{
    using Controls;
    using Pages;
    using PubSub;
    using Support;
    using Themes;
    using Xamarin.Forms;

    [ViewModelType(typeof(MapTabViewModel))]
    public partial class MapTabPage : PageBase
    {
        public MapTabPage()
        {
            this.InitializeComponent();

            // Layout the page manually
            RootLayout.Fill();
            this.CloseIcon.Size(L.IconSize).Left(5).Top(5);
            // The header keeps its own measured height, and the map below fills the span between
            // header and drawer.
            this.FinderHeader.FillX().Height(this.FinderHeader.ActualHeight());
            this.Drawer.FillX().Height(DrawerHeight).Bottom(0);
            this.FinderMap.FillX().FillY(this.FinderHeader, this.Drawer).AddPadding(new Thickness(0,3,0,0));
            this.CasinoList.FillX().FillY(this.FinderHeader).AddPadding(new Thickness(0, 3, 0, 0));
            // The five no-match lines are each 20 high, with the first at the top and each
            // following one chained to the previous.
            this.SearchNoMatch1.FillX().Height(20).Top(0);
            this.SearchNoMatch2.FillX().Height(20).BelowPrev(0);
            this.SearchNoMatch3.FillX().Height(20).BelowPrev(0);
            this.SearchNoMatch4.FillX().Height(20).BelowPrev(0);
            this.SearchNoMatch5.FillX().Height(20).BelowPrev(0);
            this.MessageContainer.FillX().Height(MessageContainer.ActualHeight()).CenterY(RootLayout);
            this.Indicator.Fill();
        }

        public override void Initialize()
        {
            base.Initialize();

            // Only IsVisible changes matter. While the close icon shows, the map's top is no
            // longer tied to the header (null is passed), and otherwise it goes back to the
            // header-to-drawer span. DoLayout then applies the new bounds.
            this.CloseIcon.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName != "IsVisible")
                {
                    return;
                }

                if (this.CloseIcon.IsVisible)
                {
                    this.FinderMap.FillX().FillY(null, this.Drawer)
                        .AddPadding(new Thickness(0, 3, 0, 0));
                }
                else
                {
                    this.FinderMap.FillX().FillY(this.FinderHeader, this.Drawer).AddPadding(new Thickness(0, 3, 0, 0));
                }

                this.RootLayout.DoLayout();
            };
        }

        public override void InitializeSubscribe()
        {
            base.InitializeSubscribe();
            this.PubSub.SubScribe<DismissKeyboardMessage>(this, message =>
            {
                // The dismissal touches a view, so it is posted to the main thread rather than run
                // inside the subscriber callback.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.FinderHeader.DismissKeyboard();
                });
            });
        }

        public static double ListItemWidth
        {
            get;
            private set;
        }

        public static double ListItemHeight
        {
            get;
            private set;
        }

        public static double DrawerHeight
        {
            get;
            private set;
        }

        public static double DrawerItemWidth
        {
            get;
            private set;
        }

        static MapTabPage()
        {
            // Device.OnPlatform takes values in iOS, Android, Windows Phone order, so the drawer
            // is 115 on iOS and 130 on the other two.
            DrawerHeight = Device.OnPlatform(115, 130, 130);
            // The cast truncates the product; 115 * 2.3 is just under 264.5 and becomes 264.
            DrawerItemWidth = (int)(DrawerHeight * 2.3);
            ListItemWidth = Theme.Current.ScreenSize.Width;
            // 16:9 proportion, so a 320-wide screen gives items 180 high.
            ListItemHeight = ListItemWidth * 9 / 16;
        }
    }
}
