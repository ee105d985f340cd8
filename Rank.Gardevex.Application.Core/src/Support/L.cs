using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.Pages;
using System;
using System.Linq;


namespace Rank.Gardevex.Application.Core.Support
{
	/// <summary>
	/// Fluent layout helpers that read and write a view's LayoutControl.RectProperty; each returns
	/// the view so calls can be chained.
	/// </summary>
	public static class L
	{
		public static Size IconSize = new Size(30, 30);
		public static Size LargeIconSize = new Size(70, 70);

		/// <summary>
		/// Default margin used by Left, Top, Right and Bottom.
		/// </summary>
		public const double M = 5;

		/// <summary>
		/// Height value -1 marks an IAutoSizeView as auto sized.
		/// </summary>
		public const double AutoSize = -1;

		public static Rectangle Rect(this View v)
		{
			return (Rectangle)v.GetValue(LayoutControl.RectProperty);
		}

		/// <summary>
		/// Every positioning helper below reads Rect, changes one field and writes it back, so size
		/// must be set before helpers that depend on width or height.
		/// </summary>
		public static View Set(this View v, Rectangle rect)
		{
			v.SetValue (LayoutControl.RectProperty, rect);
			return v;
		}

		public static View Set(this View v, double x, double y, double width, double height)
		{
			return v.Set(new Rectangle(x, y, width, height));
		}

		public static View X(this View v, double x)
		{
			var rect = v.Rect ();
			rect.X = x;
			return v.Set (rect);
		}

		public static View Y(this View v, double y)
		{
			var rect = v.Rect ();
			rect.Y = y;
			return v.Set (rect);
		}

		public static View Width(this View v, double width)
		{
			var rect = v.Rect ();
			rect.Width = width;
			return v.Set (rect);
		}

		/// <summary>
		/// Sets the height of the view.
		/// --- Extra Auto Height Handling ---
		/// Be aware there is some special autoheight handling for IAutoSizeView's:
		/// The skipIfLoaded parameter specifies of the height should be applied if the view has already been layouted.
		/// This is usefull for dynamicaly sized views (IAutoSizeViews with height -1), where the height is only assigned when first laying out the control.
		/// --- END ---
		/// </summary>
		/// <returns>The height.</returns>
		/// <param name="v">V.</param>
		/// <param name="height">Height.</param>
		/// <param name="skipIfLoaded">Skip setting if loaded, only applies to IAutoSizedViews.</param>
		public static View Height(this IAutoSizeView v, double height, bool skipIfLoaded)
		{
			// The auto-size flag is updated even when the height itself is skipped below.
			v.IsAutoSized = height == AutoSize;

			if (v.Completed && skipIfLoaded)
				return (View)v;

			return ((View)v).Height (height);
		}

		/// <summary>
		/// Marks the view as auto sized.
		/// </summary>
		public static View Height(this View v)
		{
			return v.Height(AutoSize);
		}

		public static View Height(this View v, double height)
		{
		
			// Keeps the auto-size flag in step when this overload is called on an IAutoSizeView
			// directly.
			if (v is IAutoSizeView)
				(v as IAutoSizeView).IsAutoSized = height == AutoSize;

			var rect = v.Rect ();
			rect.Height = height;
			return v.Set (rect);
		}

		/// <summary>
		/// Returns the view defined before the current view.
		/// When no such view is found, returns null.
		/// </summary>
		/// <returns>The previous view.</returns>
		/// <param name="v">V.</param>
		public static View PrevSibling(this View v)
		{
			// Throws if the parent is not a LayoutControl.
			var lc = v.Parent as LayoutControl;
			var index = lc.Children.IndexOf (v);
			return index > 0 ? lc.Children [index - 1] : null;
		}

		// Returns view after the current view
		public static View NextSibling(this View v)
		{
			var lc = v.Parent as LayoutControl;
			var index = lc.Children.IndexOf (v);
			// Throws when the view is the last child, since index + 1 is out of range.
			return lc.Children [index + 1];
		}

		public static View BeforePrev(this View v, double margin = 0)
		{
			var prev = v.PrevSibling();
			if (prev == null)
				return v.Left (0);
			return v.Before (prev, margin);
		}

		/// <summary>
		/// Places the view before the given sibling.
		/// </summary>
		public static View BeforePrev(this View v, View prev, double margin = 0)
		{
			return v.Before(prev, margin);
		}

		public static View BeforeNext(this View v, double margin = 0)
		{
			return v.Before (v.NextSibling(), margin);
		}

		public static View Before(this View v, View view, double margin = 0)
		{
			var rect = v.Rect ();
			// Example: sibling at X 100, own width 30, margin 5 gives X 65.
			rect.X = view.Rect ().X - rect.Width - margin;
			return v.Set (rect);
		}

		public static View AfterPrev(this View v, double margin = 0)
		{
			var prev = v.PrevSibling();
			if (prev == null)
				return v.Left (0);
			return v.After (prev, margin);
		}

		public static View AfterNext(this View v, double margin = 0)
		{
			return v.After (v.NextSibling(), margin);
		}

		public static View After(this View v, View view, double margin = 0)
		{
			var rect = v.Rect ();
			var sibling = view.Rect ();
			// Example: sibling at X 10 with width 40 and margin 5 gives X 55.
			rect.X = (sibling.X + sibling.Width) + margin;
			return v.Set (rect);
		}

		public static View BelowPrev(this View v, double margin = 0)
		{
			var prev = v.PrevSibling();
			if (prev == null)
				return v.Top (0);
			return v.Below (prev, margin);
		}

		public static View BelowNext(this View v, double margin = 0)
		{
			return v.Below (v.NextSibling(), margin);
		}

		/// <summary>
		/// Places the view below the given sibling, as Below does.
		/// </summary>
		public static View BelowPrev(this View v, View prev, double margin = 0)
		{
			return v.Below(prev, margin);
		}

		public static View BelowNext(this View v, View next, double margin = 0)
		{
			return v.Below(next, margin);
		}

		public static View Below(this View v, View view, double margin = 0)
		{
			var rect = v.Rect ();
			var sibling = view.Rect ();
			rect.Y = (sibling.Y + sibling.Height) + margin;
			return v.Set (rect);
		}

		public static View BelowAll(this View v, View[] views, double margin = 0)
		{
			var rect = v.Rect ();
			// Max throws on an empty array; the bottom edge taken is the lowest among all views.
			double lowestBottom = views.Select (view => view.Rect ()).Max (r => r.Y + r.Height);
			rect.Y = lowestBottom + margin;
			v.Set (rect);
			return v;
		}

		public static View AbovePrev(this View v, double margin = 0)
		{
			// Like BelowPrev, falls back to the top when there is no previous sibling.
			var prev = v.PrevSibling();
			if (prev == null)
				return v.Top (0);
			return v.Above(prev, margin);
		}

		public static View AboveNext(this View v, double margin = 0)
		{
			return v.Above(v.NextSibling(), margin);
		}

		public static View Above(this View v, View view, double margin = 0)
		{
			var rect = v.Rect ();
			rect.Y = view.Rect ().Y - rect.Height - margin;
			return v.Set (rect);
		}

		public static View CenterXPrev(this View v)
		{
			return v.CenterX (v.PrevSibling ());
		}

		public static View CenterXNext(this View v)
		{
			return v.CenterX (v.NextSibling ());
		}

		/// <summary>
		/// Page-relative helpers depend on Theme.Current having a page size.
		/// </summary>
		static double PageWidth { get { return Theme.Current.PageSize.Width; } }
		static double PageHeight { get { return Theme.Current.PageSize.Height; } }

		/// <summary>
		/// container is another name for view.
		/// </summary>
		public static View CenterX(this View v, View view = null, View container = null)
		{
			view = view ?? container;
			var rect = v.Rect ();
			var width = PageWidth;
			var x = 0d;

			if (view != null) 
			{
				var parentRect = view.Rect ();
				width = parentRect.Width;
				x = parentRect.X;
			}

			// Example: reference X 0, width 320, own width 100 gives X 110.
			rect.X = x + width / 2 - rect.Width / 2;
			return v.Set (rect);
		}

		public static View CenterYPrev(this View v)
		{
			return v.CenterY (v.PrevSibling ());
		}

		public static View CenterYNext(this View v)
		{
			return v.CenterY (v.NextSibling ());
		}

		public static View CenterY(this View v, View view = null)
		{
			var rect = v.Rect ();
			var height = PageHeight;
			var y = 0d;

			if (view != null) 
			{
				var parentRect = view.Rect ();
				height = parentRect.Height;
				y = parentRect.Y;
			}

			rect.Y = y + height / 2 - rect.Height / 2;
			return v.Set (rect);
		}

		/// <summary>
		/// padding is another name for margin.
		/// </summary>
		public static View Left(this View v, double margin = M, double? padding = null)
		{
			margin = padding ?? margin;
			var rect = v.Rect ();
			rect.X = margin;
			return v.Set (rect);
		}

		public static View Top(this View v, double margin = M)
		{
			var rect = v.Rect ();
			rect.Y = margin;
			return v.Set (rect);
		}

		public static View Right(this View v, double margin = M, double? availableSpace = null)
		{
			if (!availableSpace.HasValue)
				availableSpace = PageWidth;

			var rect = v.Rect ();
			// Example: page width 320, own width 100, margin 5 gives X 215.
			rect.X = availableSpace.Value - rect.Width - margin;
			return v.Set (rect);
		}

		public static View Bottom(this View v, double margin = M, double? availableSpace = null)
		{
			if (!availableSpace.HasValue)
				availableSpace = PageHeight;

			var rect = v.Rect ();
			rect.Y = availableSpace.Value - rect.Height - margin;
			return v.Set (rect);
		}

		public static View AddPadding(this View v, Thickness t)
		{
			var rect = v.Rect ();
			rect.X += t.Left;
			rect.Y += t.Top;
			// Width shrinks by left plus right; size can go negative when padding exceeds it.
			rect.Width -= t.Right + t.Left;
			rect.Height -= t.Bottom + t.Top;
			return v.Set (rect);
		}

		public static View Size(this View v, Size size)
		{
			return v.Size(size.Width, size.Height);
		}

		public static View Size(this View v, double width, double height)
		{
			var rect = v.Rect ();
			rect.Width = width;
			rect.Height = height;
			return v.Set (rect);
		}

		/// <summary>
		/// The margin is applied on all four sides of the page.
		/// </summary>
		public static View Fill(this View v, double margin = 0, double? padding = null, double? bottom = null)
		{
			// padding and bottom are other names for margin.
			margin = padding ?? bottom ?? margin;
			// sets x and y to margin and x2 and y2 to maximum width/height
			return v.FillX(margin: margin).FillY(margin: margin);
		}

		/// <summary>
		/// resizableView is another name for from; padding and right for margin.
		/// </summary>
		public static View FillX(this View v, View from = null, View to = null, double margin = 0, View resizableView = null, double? padding = null, double? right = null)
		{
			from = from ?? resizableView;
			margin = padding ?? right ?? margin;
			var rect = v.Rect ();
			var x = margin;

			if (from != null) 
			{
				var fromRect = from.Rect ();
				// Starts just past the right edge of the from view.
				x = fromRect.X + fromRect.Width + margin;
			}

			var x2 = PageWidth - margin;

			if (to != null)
				x2 = to.Rect ().X - margin;

			rect.X = x;
			// Width is negative if the from view lies to the right of the to view.
			rect.Width = x2 - x;
			return v.Set (rect);
		}

		/// <summary>
		/// Fills the page width less the margin on both sides.
		/// </summary>
		public static View FillX(this View v, double margin)
		{
			return v.FillX(null, null, margin);
		}

		/// <summary>
		/// top is another name for from; padding and bottom for margin.
		/// </summary>
		public static View FillY(this View v, View from = null, View to = null, double margin = 0, View top = null, double? padding = null, double? bottom = null)
		{
			from = from ?? top;
			margin = padding ?? bottom ?? margin;
			var rect = v.Rect ();
			var y = margin;

			if (from != null) 
			{
				var fromRect = from.Rect ();
				y = fromRect.Y + fromRect.Height + margin;
			}

			var y2 = PageHeight - margin;

			if (to != null)
				y2 = to.Rect ().Y - margin;

			rect.Y = y;
			rect.Height = y2 - y;
			return v.Set (rect);
		}

		/// <summary>
		/// Ends a chain of layout calls.
		/// </summary>
		public static void DoneL(this View v)
		{
		}
	}
}
