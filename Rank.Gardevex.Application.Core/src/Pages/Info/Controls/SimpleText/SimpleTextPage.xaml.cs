/*
 * Lays out a text page from its constructor: a 40-high header holds the back icon and title, a
 * scroll view fills the space below, and auto-sized text sits inside it. Once the text loads, the
 * scroll content grows by 20 and is laid out again.
 */
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.Info.Controls.SimpleText
{
    [ViewModelType(typeof(SimpleTextViewModel))]
    public partial class SimpleTextPage
    {
        public SimpleTextPage(SimpleTextParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
            this.InitializeComponent();

            RootLayout.Fill();

            Header
                .FillX()
                .Top()
                .Height(40);
            
            BackIcon
                .Size(L.IconSize)
                .Left(5)
                .CenterY(Header);

            TitleText
                .FillX(resizableView:BackIcon, padding:5)
                .Height(30)
                .CenterY(Header);
            // Truncation uses the title's laid-out width, so this must follow its FillX and Height
            // calls.
            TitleText.TruncateToWidth = TitleText.Rect().Width;
            
            Scroll
                .FillX()
                .FillY(Header,null,10)
                .Below(Header,10);

            SimpleTextContent
                .FillX(padding:10)
                .Height(L.AutoSize)
                .Top(5);
            
            SimpleTextContent.Loaded += (s, e) =>
            {
                // The extra 20 leaves space below the measured text.
                ScrollContent.Height(ScrollContent.ActualHeight() + 20);
                ScrollContent.DoLayout();
            };

            Indicator.Fill();
        }
    }
}
