/*
 * Shows one promotion's HTML in a web view. WebPromotionViewModel copies Html and TitleText from
 * its WebPromotionPageParameter during Initialize and fixes the close label. WebPromotionPage lays
 * out a header and fills the space below it with the web view. Links that start with "http" are
 * sent to the device's browser rather than loaded inside the view. When the page disappears, the
 * web view's content is blanked.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;

namespace Rank.Gardevex.Application.Core.Pages.WebPromotion
{
	public class WebPromotionViewModel : ViewModelBase<WebPromotionPageParameter>
	{
		object _html;
		string _titleText;
		string _closeText;
		CancellableCommand _closeCommand;

		public WebPromotionViewModel ()
		{
		}

		protected override string ReadyAnalyticsReport
		{
			get
			{
				return null;
			}
		}

		public object Html
		{
			get
			{
				return _html;
			}
			set
			{
				if (_html == value)
				{ return; }
				_html = value;
				RaisePropertyChanged("Html");
			}
		}

		public string TitleText
		{
			get
			{
				return _titleText;
			}
			set
			{
				if (_titleText == value)
				{ return; }
				_titleText = value;
				RaisePropertyChanged("TitleText");
			}
		}

		public string CloseText
		{
			get
			{
				return _closeText;
			}
			set
			{
				if (_closeText == value)
				{ return; }
				_closeText = value;
				RaisePropertyChanged("CloseText");
			}
		}

		public CancellableCommand CloseCommand
		{
			get
			{
				return _closeCommand;
			}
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

			// Html is passed through as an object without any checks, and the web view binding
			// decides how to render it.
			Html = NavigationParameter.Html;
			TitleText = NavigationParameter.TitleText;
			CloseText = "Close";

			CloseCommand = Do(() => NavigationManager.Close(), true);
		}
	}

	[ViewModelType(typeof(WebPromotionViewModel))]
	public partial class WebPromotionPage : PageBase
	{
		const int HeaderHeight = 45;

		public WebPromotionPage (WebPromotionPageParameter navigationParameter)
		{
			NavigationParameter = navigationParameter;

			InitializeComponent ();

			RootLayout.Fill ();

			Header.Height (HeaderHeight).FillX ().Top (0);
			MenuButton.Size (HeaderHeight, 20).Left (10).CenterY (Header);
			TitleText.FillX ().Height (HeaderHeight).CenterY (Header);

			PromotionWebView.FillX ().FillY (Header, null, 10).Below (Header).Top (46);

			PromotionWebView.Navigating += PromotionWebView_Navigating;
		}

		void PromotionWebView_Navigating (object sender, WebNavigatingEventArgs e)
		{
			// The prefix "http" matches both http and https links. Any other scheme keeps loading
			// inside the web view.
			if (e.Url.StartsWith ("http"))
			{
				try
				{
					var uri = new Uri (e.Url);
					Device.OpenUri (uri);
				}
				catch (Exception)
				{
				}

				// In-view navigation is cancelled even when parsing the link or opening it fails
				// and the exception is swallowed. So an http link never replaces the promotion
				// shown in the view.
				e.Cancel = true;
			}
		}

		void PauseVideo()
		{
			if (PromotionWebView != null)
			{
				// The script replaces the document body with an empty string, which removes
				// everything the promotion was showing.
				PromotionWebView.ExecuteJavascript = "javascript:(function(){document.body.innerHTML = \"\";})()";
			}
		}

		protected override void OnDisappearing ()
		{
			// The content is blanked before the base handler runs, each time the page leaves the
			// screen.
			PauseVideo ();
			base.OnDisappearing ();
		}
	}
}
