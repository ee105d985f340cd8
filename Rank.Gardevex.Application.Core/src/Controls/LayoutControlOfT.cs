/*
 * Gives a base layout whose children keep their bounds in the attached LayoutControl.RectProperty.
 * It reports the content's extent from those rectangles. It turns off Xamarin.Forms' automatic
 * measuring and invalidation, so children are only arranged through LayoutChildren when a size is
 * allocated.
 */
using System.Linq;
using Xamarin.Forms;
namespace Rank.Gardevex.Application.Core.Controls
{
	public abstract class LayoutControl<TView> : Xamarin.Forms.Layout<TView> where TView : Xamarin.Forms.View
	{
		public virtual double ActualHeight()
		{
			// This is the lowest child's bottom edge. Rects (Y 10, H 20) and (Y 0, H 50) give
			// max(30, 50, 0) = 50, and the appended 0.0 keeps Max from throwing when there are no
			// children.
			return System.Linq.Enumerable.Max(System.Linq.Enumerable.Concat<double>(System.Linq.Enumerable.Select<Rectangle,double>(System.Linq.Enumerable.Select<TView,Rectangle>(this.Children,child => (Rectangle)child.GetValue(LayoutControl.RectProperty)),rect => rect.Y + rect.Height),new double[]
			{
				0.0
			}));
		}

		public double ActualWidth()
		{
			return System.Linq.Enumerable.Max(System.Linq.Enumerable.Concat<double>(System.Linq.Enumerable.Select<Rectangle,double>(System.Linq.Enumerable.Select<TView,Rectangle>(this.Children,child => (Rectangle)child.GetValue(LayoutControl.RectProperty)),rect => rect.X + rect.Width),new double[]
			{
				0.0
			}));
		}

		protected override void OnAdded(TView view)
		{
		}

		protected override void OnRemoved(TView view)
		{
		}

		protected override void InvalidateLayout()
		{
		}

		protected override void OnChildMeasureInvalidated()
		{
		}

		protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint)
		{
			return new SizeRequest(new Size(-1.0, -1.0));
		}

		protected override bool ShouldInvalidateOnChildAdded(Xamarin.Forms.View child)
		{
			return false;
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			// This passes the whole allocated area, starting at the origin.
			this.LayoutChildren(0.0, 0.0, width, height);
		}

		protected override bool ShouldInvalidateOnChildRemoved(Xamarin.Forms.View child)
		{
			return false;
		}
	}
}
