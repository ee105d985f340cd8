/*
 * Shows web content inside the app under a 45-unit header that holds only a close button.
 * WebSitePage stores its WebSitePageParameter and names WebSiteViewModel as its view model. That
 * view model's Initialize copies the parameter's Html into a bindable property and creates the
 * close command.
 */
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.WebSite
{
	/// <summary>
	/// View model for a web site shown in the app; the page or address comes from the navigation
	/// parameter.
	/// </summary>
	public class WebSiteViewModel : ViewModelBase<WebSitePageParameter>
	{
		object _html;
		CancellableCommand _closeCommand;

		protected override string ReadyAnalyticsReport
		{
			// Null while no parameter is set, and otherwise whatever name the parameter carries.
			get { return NavigationParameter == null ? null : NavigationParameter.AnalyticsReport; }
		}

		public object Html
		{
			get { return _html; }
			set
			{
				// Html is typed as object, so == compares references. A new object with equal
				// content still notifies.
				if (_html == value)
				{ return; }
				_html = value;
				RaisePropertyChanged("Html");
			}
		}

		public string CloseIcon
		{
			get { return FontIcon.Close; }
		}

		public CancellableCommand CloseCommand
		{
			get { return _closeCommand; }
			private set
			{
				if (_closeCommand == value)
				{ return; }
				_closeCommand = value;
				RaisePropertyChanged("CloseCommand");
			}
		}

		public override async Task Initialize(object navigationParameter)
		{
			await base.Initialize(navigationParameter);

			// NavigationParameter is read without a check here, so a parameter must have been
			// given.
			Html = NavigationParameter.Html;

			CloseCommand = Do(() => NavigationManager.Close(), true);
		}
	}

	[ViewModelType(typeof(WebSiteViewModel))]
	public partial class WebSitePage : PageBase
	{
		const int HeaderHeight = 45;

		public WebSitePage(WebSitePageParameter navigationParameter)
		{
			NavigationParameter = navigationParameter;

			InitializeComponent();

			// Runs after InitializeComponent, which creates RootLayout, Header, MenuButton and
			// SiteWebView.
			RootLayout.Fill();

			Header.Height(HeaderHeight).FillX().Top(0);
			MenuButton.Size(HeaderHeight, 20).Left(10).CenterY(Header);
			SiteWebView.FillX().FillY(Header).Below(Header);
		}
	}
}
