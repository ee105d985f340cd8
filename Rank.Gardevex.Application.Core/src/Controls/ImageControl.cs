/*
 * An Image subclass that adds a bindable AspectRatio value and two events, Loaded and Disposing,
 * which outside code fires by calling RaiseLoaded and Dispose. The class never calls either method
 * itself, and Dispose only notifies handlers without releasing anything.
 */
namespace Rank.Gardevex.Application.Core.Controls
{
    using System;
    using Xamarin.Forms;

    public class ImageControl : Image, IDisposable
    {
        /// <summary>
        /// Defaults to 0 with one-way binding, and nothing in this class reads it for sizing.
        /// </summary>
        public static readonly BindableProperty AspectRatioProperty =
           BindableProperty.Create<ImageControl, double>(
               control => control.AspectRatio,
               0,
               BindingMode.OneWay);

        public ImageControl() { }

        public double AspectRatio
        {
            get
            {
                return (double)this.GetValue(AspectRatioProperty);
            }
            set
            {
                // Assigning the current value returns early, so no change notification is raised
                // for it.
                if (AspectRatio == value)
                {
                    return;
                }
                this.SetValue(AspectRatioProperty, value);
                this.OnPropertyChanged("AspectRatio");
            }
        }

        public event EventHandler Disposing;

        public event EventHandler Loaded;

        public void RaiseLoaded()
        {
            // The delegate is copied to a local so the null check and the call see the same
            // handler list.
            EventHandler handler = this.Loaded;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        public void Dispose()
        {
            EventHandler handler = this.Disposing;
            if (handler != null)
            {
                this.Disposing(this, new EventArgs());
            }
        }
    }
}
