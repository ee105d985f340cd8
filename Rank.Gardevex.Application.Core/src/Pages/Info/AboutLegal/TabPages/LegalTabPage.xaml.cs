/*
 * Code-behind for the Legal tab, laid out like the About tab but without a version line. The
 * header is at the top and the scroll area sits 10 units beneath it. Within the scroll content,
 * the footer is stacked 10 units below an info container.
 */
using System;
using Rank.API.Contracts;
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.AboutLegal.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Controls;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rank.Gardevex.Application.Core.Pages.Info.AboutLegal.TabPages
{
    [Rank.Gardevex.Application.Core.Support.ViewModelType(typeof(LegalViewModel))]
public partial class LegalTabPage : InfoTabPageBase
{
  public LegalTabPage()
  {
    this.InitializeComponent();
    this.RootLayout.Fill();
    this.Header.FillX().Height(this.Header.ActualHeight()).Top();
    this.Scroll.FillX().FillY(this.Header).Below(this.Header, 10.0);
    this.InfoContainer.FillX().Top(5.0);
    // The container's height settles only after its content lays out. Each change moves the footer
    // again and resizes the scroll content to match.
    this.InfoContainer.LayoutChanged += (s, e) =>
    {
      this.Footer.Below(this.InfoContainer, 10.0);
      this.ScrollContent.Height(this.ScrollContent.ActualHeight());
      this.ScrollContent.DoLayout();
    };
    this.Disappearing += (sender, args) => this.InfoContainer.ReloadVideos();
    this.Footer.FillX().Height(this.Footer.ActualHeight()).Below(this.InfoContainer, 10.0);
    this.ScrollContent.Size(Theme.Current.ScreenSize.Width, this.ScrollContent.ActualHeight());
    this.Indicator.Fill();
  }

  public override ScrollViewControl ScrollViewControl => this.Scroll;
}
}
