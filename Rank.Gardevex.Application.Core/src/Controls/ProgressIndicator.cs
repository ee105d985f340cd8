/*
 * Builds a themed overlay that holds a running activity indicator. The overlay's visibility
 * follows the binding context's ActivityIndicatorVisible property.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class ProgressIndicator : LayoutControl
    {
        public ProgressIndicator()
        {
            BackgroundColor = Theme.Current.DarkOpacity;
            ActivityIndicator progressIndicator = new ActivityIndicator()
            {
                Color = Theme.Current.Primary,
                IsRunning = true
            };

            // The binding is set on the overlay itself, so the whole overlay, not only the
            // spinner, shows or hides with ActivityIndicatorVisible.
            SetBinding(ActivityIndicator.IsVisibleProperty, new Binding("ActivityIndicatorVisible"));

            GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            });

            Children.Add(progressIndicator);

            L.Fill(this, 0.0);
            L.CenterY(L.CenterX(L.Size(progressIndicator, 50, 50), null), null);
        }
    }
}
