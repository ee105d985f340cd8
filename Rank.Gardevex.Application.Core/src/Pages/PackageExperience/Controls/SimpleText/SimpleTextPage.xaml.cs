/*
 * Shows a long text item's title and body on its own page. The constructor stores the navigation
 * parameter, loads the XAML, then lays out a 40-unit header with a back icon and title above a
 * scrolling text area.
 */
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.PackageExperience.Controls.SimpleText
{
    [ViewModelType(typeof(SimpleTextViewModel))]
    public partial class SimpleTextPage
    {
        public SimpleTextPage(SimpleTextParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;

            InitializeComponent();

            //Main Content
            RootLayout.Fill().DoneL();

            //Header
            const int leftMargin = 15;            
            this.Header.FillX().Top().Height(40).DoneL();            
            this.BackIcon.Size(L.IconSize).Left(leftMargin - 10).CenterY(this.Header).DoneL();
            this.TitleText.FillX(this.BackIcon, right: 5).Height(30).CenterY(this.Header);
            // The truncation width is read from the title's rectangle as FillX just placed it, so
            // this line must stay after that call.
            this.TitleText.TruncateToWidth = this.TitleText.Rect().Width;
 
            //Scroll content
            this.Scroll.FillX().FillY(top: this.Header, bottom: 10).Below(this.Header, 10).DoneL();

            this.SimpleTextContent.FillX(right: 10).Height(L.AutoSize).Top(5).DoneL();
            this.SimpleTextContent.Loaded += (s, e) =>
                {
                    // Once the text has loaded, its measured height is known, so the scroll
                    // content is resized to that height plus 20 and laid out again.
                    this.ScrollContent.Height(this.ScrollContent.ActualHeight() + 20).DoneL();
                    this.ScrollContent.DoLayout();
                };

            this.Indicator.Fill().DoneL();
        }
    }
}
