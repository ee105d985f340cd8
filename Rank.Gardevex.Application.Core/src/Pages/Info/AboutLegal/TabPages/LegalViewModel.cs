/*
 * View model for the Legal tab, marking itself as the Legal info item at tab index 1 with its own
 * analytics report name.
 */
using Rank.API.Contracts;
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Application.Core.Pages.Info;

namespace Rank.Gardevex.Application.Core.Pages.Info.AboutLegal.TabPages
{
    public class LegalViewModel : AboutLegalTabsBaseViewModel
{
  public LegalViewModel() => this.InfoTab = InfoItems.Legal;

  protected override int GetTabIndex() => 1;

  protected override string ReadyAnalyticsReport => "AboutandlegalLegalTab";
}
}
