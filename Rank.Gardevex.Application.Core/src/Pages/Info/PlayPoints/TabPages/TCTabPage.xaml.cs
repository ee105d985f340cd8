/*
 * Code-behind for the Play Points terms tab, paired with TCViewModel by the attribute. The
 * constructor loads the XAML, lays out its named elements, and reloads the info container's videos
 * whenever the page disappears.
 */
using System;
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rank.Gardevex.Application.Core.Pages.Info.PlayPoints.TabPages
{
    using Rank.Gardevex.Application.Core.Controls;
    using Rank.Gardevex.Application.Core.Pages.Info.Controls;
    using Rank.Gardevex.Application.Core.Support;

    [ViewModelType(typeof(TCViewModel))]
    public partial class TCTabPage : InfoTabPageBase
    {
        public TCTabPage()
        {
            InitializeComponent();

            RootLayout.Fill();
            Header.FillX(null, null, 0).Height(Header.ActualHeight()).Top();
            // Header is laid out first because Scroll's position and height are given relative to
            // it.
            Scroll.FillX(null, null, 0).FillY(Header, null, 10).Below(Header, 10);
            InfoContainer.Fill();
            Indicator.Fill();

            this.Disappearing += (object sender, EventArgs args) =>
                {
                    InfoContainer.ReloadVideos();
                };
        }

        public override ScrollViewControl ScrollViewControl
        {
            get { return Scroll; }
        }
    }
}
