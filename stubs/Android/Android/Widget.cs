// Stand-in for Mono.Android's Android.Widget: the widgets 004 builds or gets from the Xamarin.Forms renderers,
// keeping what is set on them (text, colours, images, layout rules); nothing is drawn.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1
	}

	public enum LayoutRules
	{
		AlignRight = 7,
		AlignParentBottom = 12,
		CenterHorizontal = 14
	}

	public class TextView : View
	{
		public TextView(Context context) : base(context)
		{
		}

		public string Text { get; set; }

		public Typeface Typeface { get; set; }

		public float TextSize { get; set; }

		public GravityFlags Gravity { get; set; }

		/// <summary>
		/// The colour is dropped; Android keeps it as the text colour.
		/// </summary>
		public void SetTextColor(Color color)
		{
		}

		public void SetTextSize(ComplexUnitType unit, float size)
		{
			// Stores the number as given. Android converts it to pixels by the unit, so TextSize
			// there reads 42 after Sp 14 at scale 3, but 14 here.
			TextSize = size;
		}

		public void SetLineSpacing(float add, float mult)
		{
		}

		public void SetMaxLines(int maxlines)
		{
		}

		public void SetHintTextColor(Color color)
		{
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context)
		{
		}
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context)
		{
		}
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context)
		{
		}

		public Drawable Drawable { get; private set; }

		public void SetImageBitmap(Bitmap bm)
		{
			Drawable = bm == null ? null : new BitmapDrawable(bm);
		}

		public void SetImageResource(int resId)
		{
			SetImageBitmap(BitmapFactory.DecodeResource(Resources, resId));
		}

		public void SetScaleType(ScaleType scaleType)
		{
		}

		public sealed class ScaleType : Java.Lang.Object
		{
			ScaleType()
			{
			}

			public static ScaleType CenterCrop { get; } = new ScaleType();

			public static ScaleType CenterInside { get; } = new ScaleType();

			public static ScaleType FitCenter { get; } = new ScaleType();

			public static ScaleType FitXy { get; } = new ScaleType();
		}
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context)
		{
		}
	}

	public class SeekBar : ProgressBar
	{
		public SeekBar(Context context) : base(context)
		{
		}
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context)
		{
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
		}
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context)
		{
		}
	}

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView(Context context) : base(context)
		{
		}
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context)
		{
		}

		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public LinearLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
		}

		protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public Orientation Orientation { get; set; }

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
		}

		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			/// <summary>
			/// The weight is dropped; Android keeps it as Weight.
			/// </summary>
			public LayoutParams(int width, int height, float weight) : base(width, height)
			{
			}
		}
	}

	public class SearchView : LinearLayout
	{
		public SearchView(Context context) : base(context)
		{
		}
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context)
		{
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
		}

		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height)
			{
			}

			/// <summary>
			/// The rule is not kept; Android stores it for layout.
			/// </summary>
			public void AddRule(LayoutRules verb)
			{
			}
		}
	}

	public class GridView : ViewGroup
	{
		public GridView(Context context) : base(context)
		{
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
		}
	}

	public class ListView : ViewGroup
	{
		public ListView(Context context) : base(context)
		{
		}

		public int FirstVisiblePosition { get; private set; }

		public int LastVisiblePosition { get; private set; }

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
		}
	}
}
