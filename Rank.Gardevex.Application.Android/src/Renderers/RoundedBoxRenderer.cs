/*
 * Paints a RoundedBox by hand. It draws a rounded rectangle filled with the box's Color, then an
 * outline in its Stroke colour at its StrokeThickness, both using CornerRadius for the corners.
 */
using Android.Graphics;
using Rank.Gardevex.Application.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Rect = Android.Graphics.Rect;

namespace Rank.Gardevex.Application.Android.Renderers
{

	public sealed class RoundedBoxRenderer : BoxRenderer 
	{
		public RoundedBoxRenderer() 
		{
			// Without this, Android skips drawing for this view, and the Draw override below would
			// not paint.
			SetWillNotDraw(false);
		}

		protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
		{
			base.OnElementChanged(e);
			ObjectDisposer.SubscribeElement(this, e.NewElement);
		}

		public override void Draw (Canvas canvas)
		{
			var r = (RoundedBox)Element;

			var rect = new Rect ();
			GetDrawingRect (rect);

			var borderRect = rect; 
			// Shrinks the rectangle by the stroke thickness on every side, truncated to whole
			// pixels; for example, 2.5 becomes 2.
			borderRect.Inset ((int)r.StrokeThickness, (int)r.StrokeThickness);

			var fillPaint = new Paint {
				Color = r.Color.ToAndroid(), AntiAlias = true 
			};

			canvas.DrawRoundRect (new RectF (borderRect), 
				(float)r.CornerRadius, (float)r.CornerRadius, fillPaint);

			// The same Paint is reused, and it is switched to stroke style only after the fill,
			// which keeps the first shape solid.
			fillPaint.Color = r.Stroke.ToAndroid ();
			fillPaint.StrokeWidth = (float)r.StrokeThickness;
			fillPaint.SetStyle (Paint.Style.Stroke);
			canvas.DrawRoundRect (new RectF (rect), 
				(float)r.CornerRadius, (float)r.CornerRadius, fillPaint);
		}
	}
}
