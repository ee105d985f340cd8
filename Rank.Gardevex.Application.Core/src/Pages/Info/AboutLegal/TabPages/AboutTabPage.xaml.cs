/*
 * Code-behind for the About tab that positions its XAML elements with layout helper calls. The
 * header is pinned to the top, with the scroll area placed 10 units below it. Inside the scroll
 * content, an info container is followed by the footer and then the version text.
 */
using System;
using Xamarin.Forms;
using Rank.API.Contracts;
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages.Info.AboutLegal.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Controls;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;

namespace Rank.Gardevex.Application.Core.Pages.Info.AboutLegal.TabPages
{
    [Rank.Gardevex.Application.Core.Support.ViewModelType(typeof(AboutViewModel))]
public partial class AboutTabPage : InfoTabPageBase
{
  public AboutTabPage()
  {
    this.InitializeComponent();
    this.RootLayout.Fill();
    this.Header.FillX().Height(this.Header.ActualHeight()).Top();
    this.Scroll.FillX().FillY(this.Header).Below(this.Header, 10.0);
    this.VersionText.FillX().Height(30.0);
    this.InfoContainer.FillX().Top(5.0);
    // The info container's height is known only after it lays out. Each change re-stacks the
    // footer and the version text below it, then resizes the scroll content.
    this.InfoContainer.LayoutChanged += (s, e) =>
    {
      this.Footer.Below(this.InfoContainer, 10.0);
      this.VersionText.Below(this.Footer, 10.0);
      // Height is re-read after the moves so the scroll content matches the new stacking before
      // DoLayout runs.
      this.ScrollContent.Height(this.ScrollContent.ActualHeight());
      this.ScrollContent.DoLayout();
    };
    this.Disappearing += (sender, args) => this.InfoContainer.ReloadVideos();
    this.Footer.FillX().Height(this.Footer.ActualHeight()).Below(this.InfoContainer, 10.0);
    // Initial size spans the full screen width; the layout handler above corrects the height
    // later.
    this.ScrollContent.Size(Theme.Current.ScreenSize.Width, this.ScrollContent.ActualHeight());
    this.Indicator.Fill();
  }

  public override ScrollViewControl ScrollViewControl => this.Scroll;
}
}
