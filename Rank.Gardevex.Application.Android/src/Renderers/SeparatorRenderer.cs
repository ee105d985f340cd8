/*
 * Draws a SeparatorLine as one stroked line along the left or top edge of its view, using its
 * Stroke colour and StrokeThickness.
 */
using Android.Graphics;
using Rank.Gardevex.Application.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Rect = Android.Graphics.Rect;

namespace Rank.Gardevex.Application.Android.Renderers {
    public sealed class SeparatorRenderer : BoxRenderer {
        public SeparatorRenderer() {
            // Clears Android's skip-drawing flag so that the Draw override is called.
            SetWillNotDraw(false);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e) {
            base.OnElementChanged(e);

            this.SubscribeElement(e.NewElement);
        }

        /// <summary>
        /// The base Draw is not called, so only the line is painted. Vertical lines run down the
        /// left edge and horizontal ones along the top edge.
        /// </summary>
        public override void Draw(Canvas canvas) {
            var separator = (SeparatorLine)Element;

            var rect = new Rect();
            GetDrawingRect(rect);

            var paint = new Paint {
                AntiAlias = true,
                Color = separator.Stroke.ToAndroid(),
                StrokeWidth = (float)separator.StrokeThickness
            };
            paint.SetStyle(Paint.Style.Stroke);

            if (separator.IsVertical) {
                canvas.DrawLine(rect.Left, rect.Top, rect.Left, rect.Height(), paint);
            }
            else {
                canvas.DrawLine(rect.Left, rect.Top, rect.Width(), rect.Top, paint);
            }
        }
    }
}
