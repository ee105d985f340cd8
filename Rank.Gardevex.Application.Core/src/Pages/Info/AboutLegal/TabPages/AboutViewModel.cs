/*
 * View model for the About tab. It marks itself as the About info item at tab index 0, names its
 * own analytics report, and exposes a version label built from the application settings.
 */
using Rank.API.Contracts;
using Rank.API.Contracts.Data;
using System;
using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Application.Core.Pages.Info;

namespace Rank.Gardevex.Application.Core.Pages.Info.AboutLegal.TabPages
{
    public class AboutViewModel : AboutLegalTabsBaseViewModel
{
  private string version;

  public AboutViewModel()
  {
    this.InfoTab = InfoItems.About;
    this.Version = string.Format("Version {0}", ApplicationSettings.Version);
  }

  protected override int GetTabIndex()
  {
    return 0;
  }

  protected override string ReadyAnalyticsReport => "AboutandlegalAboutTab";

  public string Version
  {
    get => this.version;
    set
    {
      // Ordinal comparison means only an exact text change raises PropertyChanged.
      if (string.Equals(this.version, value, StringComparison.Ordinal))
        return;
      this.version = value;
      this.RaisePropertyChanged(() => this.Version);
    }
  }
}
}
