using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    /// <summary>
    /// A dialog laid over a page: it shows its inner content, and a tap runs Command.
    /// </summary>
    public class OverlayDialog : TappableContentView
    {
        public View InnerContent
        {
            get { return Content; }
            set { Content = value; }
        }
    }
}
