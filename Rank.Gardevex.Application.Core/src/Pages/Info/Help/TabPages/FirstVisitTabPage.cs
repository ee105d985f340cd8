/*
 * A tab page that, after InitializeComponent, arranges RootLayout, Header, Scroll, InfoContainer
 * and Indicator through calls on L. It exposes Scroll as its ScrollViewControl, and it reloads the
 * container's videos whenever the page disappears.
 */
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Info.Help.TabPages
{
    [ViewModelType(typeof(FirstVisitTabViewModel))]
    public partial class FirstVisitTabPage : InfoTabPageBase
    {
        public FirstVisitTabPage()
        {
            InitializeComponent();

            L.Fill(RootLayout);

            // Header.ActualHeight() is read only once, here in the constructor, after
            // InitializeComponent has created Header.
            L.Top(L.Height(L.FillX(Header), Header.ActualHeight()));

            L.Below(L.FillY(L.FillX(Scroll), Header, null, 10), Header, 10);
            L.Fill(InfoContainer);
            L.Fill(Indicator);

            // The handler is attached once, in the constructor, and calls ReloadVideos every time
            // the page disappears, not only the first time.
            Disappearing += (sender, args) =>
                            {
                                InfoContainer.ReloadVideos();
                            };
        }

        public override ScrollViewControl ScrollViewControl => Scroll;
    }
}
