/*
 * Lays out the promotions inbox page in code once its XAML has been loaded. The page is a 45-high
 * header holding a menu button and a title, then the promotion list under the header and a section
 * shown when there are no promotions. Data and visibility come from WebPromotionInboxViewModel.
 */
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Converters;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;
using Donky.Messaging.Rich.Logic;
using Xamarin;

namespace Rank.Gardevex.Application.Core.Pages.WebPromotion
{
	[ViewModelType(typeof(WebPromotionInboxViewModel))]
	public partial class WebPromotionInboxPage : PageBase
	{
		const int HeaderHeight = 45;

		public WebPromotionInboxPage (WebPromotionInboxPageParameter navigationParameter)
		{
			SetupLayout (navigationParameter);
		}

		void SetupLayout(WebPromotionInboxPageParameter navigationParameter)
		{
			NavigationParameter = navigationParameter;

			// InitializeComponent creates the named controls such as RootLayout and Header, so
			// every layout call below has to come after it.
			InitializeComponent ();

			RootLayout.Fill ();

			Header.Height (HeaderHeight).FillX ().Top (0);
			MenuButton.Size (HeaderHeight, 20).Left (10).CenterY (Header);
			TitleText.FillX ().Height (HeaderHeight).CenterY (Header);

			// Uneven rows let each promotion row take its own content height rather than one fixed
			// row height.
			PromotionListView.HasUnevenRows = true;
			PromotionListView.BackgroundColor = Theme.Current.PageBackgroundColor;
			PromotionListView.FillX ().FillY ().Below (Header).Top (46);
			PromotionListView.SeparatorColor = Xamarin.Forms.Color.White;

			NoPromotionsSection.Height (250).FillX ().Top (75);
			NoPromotionsAvailable.Height (100).FillX ().CenterY (NoPromotionsSection);
			NoPromotionsAvailable.TextColor = Xamarin.Forms.Color.White;
			NoPromotionsAvailable.FontSize = 14;
		}
	}
}
