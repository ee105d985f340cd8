/*
 * Shows the registration site under a fixed 45-unit header that holds a close button and a title.
 * The page stores its RegistrationWebParameter as NavigationParameter and names
 * RegistrationWebViewModel through ViewModelTypeAttribute. That view model builds Url from the
 * configured RegistrationUrl and the step, and derives the title from the same step.
 */
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Registration
{
	/// <summary>
	/// View model for the registration web site, opened at the configured address for the step of
	/// the navigation parameter.
	/// </summary>
	public class RegistrationWebViewModel : ViewModelBase<RegistrationWebParameter>
	{
		string _url;
		CancellableCommand _closeCommand;

		protected override string ReadyAnalyticsReport
		{
			get { return "RegistrationWebViewPage"; }
		}

		public string PageTitle
		{
			// A null parameter, or any step other than CasinoMember, gives "CREATE ACCOUNT".
			get { return NavigationParameter != null && NavigationParameter.Step == RegistrationMode.CasinoMember ? "CASINO MEMBER" : "CREATE ACCOUNT"; }
		}

		public string Url
		{
			get { return _url; }
			set
			{
				if (_url == value)
				{ return; }
				_url = value;
				RaisePropertyChanged("Url");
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

			// PageTitle has no setter and reads NavigationParameter, so it is announced again once
			// base initialization has run. A binding read earlier could have shown "CREATE
			// ACCOUNT".
			RaisePropertyChanged("PageTitle");
			// The enum is appended by name, so a RegistrationUrl ending in /register with
			// CasinoMember becomes /register?step=CasinoMember. NavigationParameter is read here
			// without a check, so it must be set.
			Url = PlatformSpecificProvider.DefaultConfiguration.RegistrationUrl + "?step=" + NavigationParameter.Step;

			CloseCommand = Do(() => NavigationManager.Close(), true);
		}
	}

	[ViewModelType(typeof(RegistrationWebViewModel))]
	public partial class RegistrationWebViewPage : PageBase
	{
		const int HeaderHeight = 45;

		public RegistrationWebViewPage(RegistrationWebParameter navigationParameter)
		{
			NavigationParameter = navigationParameter;

			// InitializeComponent creates the named XAML elements, so every layout call below must
			// come after it.
			InitializeComponent();

			RootLayout.Fill();

			// The header is placed first because the button, title and web view are all positioned
			// relative to it.
			Header.Height(HeaderHeight).FillX().Top(0);
			MenuButton.Size(HeaderHeight, 20).Left(10).CenterY(Header);
			TitleText.FillX().Height(HeaderHeight).CenterY(Header);
			RegistrationWebView.FillX().FillY(Header).Below(Header);
		}
	}
}
