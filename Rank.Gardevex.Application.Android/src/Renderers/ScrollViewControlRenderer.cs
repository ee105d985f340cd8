/*
 * Extends the Xamarin.Forms scroll view renderer so a ScrollViewControl can be moved by setting
 * its Offset and can report its horizontal scroll position back through Position. Offset changes
 * are handled by orientation. Horizontal scrolls animate the base renderer's inner horizontal
 * scroll view, which is reached through reflection, while vertical scrolls call ScrollTo directly.
 * Every scroll change on the view tree writes that inner view's ScrollX into Position.
 */
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Rank.Gardevex.Application.Core.Controls;
using Android.Widget;
using Android.Animation;
using Rank.Gardevex.Application.Core.Themes;

namespace Rank.Gardevex.Application.Android.Renderers
{
    public class ScrollViewControlRenderer : ScrollViewRenderer
    {
        private HorizontalScrollView scroll;

        public ScrollViewControlRenderer()
        {
           
        }

        private ScrollViewControl ScrollElement
        {
            get
            {
                return (ScrollViewControl)Element;
            }
        }

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            // subscribe to dispose request to make sure no reference leak
            this.SubscribeElement(e.NewElement);

            // Both handlers are added on every element change and read ScrollElement at event
            // time.
            ScrollElement.PropertyChanged += (sender, args) => 
            {
                if (ScrollElement == null)
                {
                    return;
                }

                if (ScrollElement.Orientation == ScrollOrientation.Horizontal)
                {
                    if (Scroll != null)
                    {
                        if (args.PropertyName == ScrollViewControl.OffsetProperty.PropertyName ) {
                            int position = (int)ScrollElement.Offset;
                            // Offset is used as a pixel value here and is animated over 200 ms
                            // through the view's "scrollX" property.
                            var animator = ObjectAnimator.OfInt(Scroll, "scrollX", position);
                            animator.SetDuration(200);
                            animator.Start();
                        }
                    }
                }
                else if (ScrollElement.Orientation == ScrollOrientation.Vertical)
                {
                    if (args.PropertyName == ScrollViewControl.OffsetProperty.PropertyName)
                    {
                        int position = (int)ScrollElement.Offset;
                        // Vertical Offset is treated as dp and converted to pixels before
                        // scrolling, with no animation.
                        ScrollTo(0, Theme.Current.ConvertDpToPixels(position));
                    }
                }
            };

            ViewTreeObserver.ScrollChanged += (sender, args) => 
            {
                if (ScrollElement == null || Scroll == null)
                {
                    return;
                }
                ScrollElement.Position = Scroll.ScrollX;
            };
        }

        /// <summary>
        /// The field is looked up lazily and cached once found. If the lookup fails, null is
        /// returned and the lookup repeats on the next access, so callers check for null.
        /// </summary>
        HorizontalScrollView Scroll
        {
            get
            {
                if (scroll == null)
                {
                    // the horizontal scroll view is held in a private field of the base renderer; grab it by reflection
                    FieldInfo hscrollField = typeof(ScrollViewRenderer).GetTypeInfo().GetField("hScrollView",
                        BindingFlags.Instance | BindingFlags.NonPublic);
                    if (hscrollField != null)
                    {
                        scroll = hscrollField.GetValue(this) as HorizontalScrollView;
                    }
                }

                return scroll;
            }
        }
    }
}
