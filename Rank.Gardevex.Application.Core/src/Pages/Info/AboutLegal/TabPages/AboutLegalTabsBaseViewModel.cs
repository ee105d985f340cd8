/*
 * Base for the About/Legal tab view models. Each tab makes sure the legal info is loaded into the
 * shared Root.InfoContents, then shows the entry for its own InfoTab key. Subclasses choose that
 * key and supply their tab index through GetTabIndex.
 */
using System.Threading.Tasks;
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using System.Linq;
using System.Collections.Generic;
using GeneralItem = Rank.Gardevex.Application.Core.Pages.Info.Model.GeneralItem;

namespace Rank.Gardevex.Application.Core.Pages.Info.AboutLegal.TabPages
{
	public abstract class AboutLegalTabsBaseViewModel : InfoTabViewModelBase<AboutLegalViewModel>
	{
		private InfoItems _infoTab;
		private IEnumerable<GeneralItem> _infoContent;
		private string _pageTitle;

		protected AboutLegalTabsBaseViewModel()
		{
		}

		protected InfoItems InfoTab
		{
			get
			{
				return _infoTab;
			}
			set
			{
				if (_infoTab == value) return;
				_infoTab = value;
				RaisePropertyChanged();
			}
		}

		public IEnumerable<GeneralItem> InfoContent
		{
			get { return _infoContent; }
			set
			{
				if (_infoContent == value) return;
				_infoContent = value;
				RaisePropertyChanged();
			}
		}

		public override async Task Initialize()
		{
			PageTitle = "LEGAL";
			await RunAsync(() =>
			{
				// Only the first tab to initialize fetches the data, blocking on GetLegalInfo
				// inside the RunAsync delegate. The result is cached on Root for the other tabs,
				// with each item mapped using the connectivity state at that moment.
				if (Root.InfoContents == null)
				{
					var info = BusinessService.GetLegalInfo().Result;

					Root.InfoContents = info.GeneralItems.ToDictionary(generalItem => generalItem.Key,
						generalItem => generalItem.Value.Select(item => GeneralItemMapper.Map(item, ConnectivityService.IsConnected)).ToArray());
				}

				// A missing key gives an empty list rather than null.
				InfoContent = (Root.InfoContents != null && Root.InfoContents.Keys.Contains(InfoTab))
					? (IEnumerable<GeneralItem>)Root.InfoContents[InfoTab] : new List<GeneralItem>();
			}, true, false);
		}

		public override int TabIndex
		{
			get { return GetTabIndex(); }
		}

		protected abstract int GetTabIndex();

		public string PageTitle
		{
			get { return _pageTitle; }
			set
			{
				if (string.Equals(_pageTitle, value, System.StringComparison.Ordinal)) return;
				_pageTitle = value;
				RaisePropertyChanged();
			}
		}
	}
}
