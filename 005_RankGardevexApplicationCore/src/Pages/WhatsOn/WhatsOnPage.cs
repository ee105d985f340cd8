using System.CodeDom.Compiler;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages.WhatsOn.Controls;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.Themes.Style;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rank.Gardevex.Application.Core.Pages.WhatsOn
{
    [ViewModelType(typeof(WhatsOnViewModel))]
    public class WhatsOnPage
         : PageBase
    {
        public WhatsOnPage (WhatsOnParameter navigationParameter)
        {
            this.NavigationParameter = navigationParameter;
            this.InitializeComponent ();
            this.RootLayout.Fill();

            this.Header
                .FillX()
                .Top()
                .Height(40);

            this.TitleText
                .FillX()
                .Height(30)
                .CenterY(this.Header);

            this.BackIcon
                .Size(L.IconSize)
                .Left(5)
                .CenterY(this.Header);

            this.EventList
                .FillX()
                .FillY(this.Header);

            this.NoCategories1
                .FillX()
                .Height(20)
                .CenterY();

            this.NoCategories2
                .FillX()
                .Height(20)
                .BelowPrev();

            this.Indicator.Fill();
        }

        static WhatsOnPage ()
        {
            var w = Theme.Current.ScreenSize.Width;
            ListItemWidth = w;
            ItemHeight = ListItemWidth * 0.25;
        }

        public static double ListItemWidth { get; private set; }
        public static double ItemHeight { get; private set; }

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void InitializeComponent() {
        	this.LoadFromXaml(typeof(WhatsOnPage));
        	RootLayout = this.FindByName<LayoutControl>("RootLayout");
        	EventList = this.FindByName<CasinosListControl>("EventList");
        	NoCategories1 = this.FindByName<CustomFontLabel>("NoCategories1");
        	NoCategories2 = this.FindByName<CustomFontLabel>("NoCategories2");
        	Header = this.FindByName<LayoutControl>("Header");
        	TitleText = this.FindByName<CustomFontLabel>("TitleText");
        	BackIcon = this.FindByName<TappableCustomFontLabel>("BackIcon");
        	Indicator = this.FindByName<ProgressIndicator>("Indicator");
        }
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private LayoutControl RootLayout;
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private CasinosListControl EventList;
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private CustomFontLabel NoCategories1;
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private CustomFontLabel NoCategories2;
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private LayoutControl Header;
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private CustomFontLabel TitleText;
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private TappableCustomFontLabel BackIcon;
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private ProgressIndicator Indicator;
    }
}
