// Stand-in for Mono.Android's Android.Views: the view tree (views keep their children, layout parameters,
// measured size and listeners; nothing is drawn), touch events, the orientation sensor listener and the menu.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hardware;
using Android.Runtime;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8
	}

	[Flags]
	public enum GravityFlags
	{
		Top = 0x30,
		Bottom = 0x50,
		Left = 0x03,
		Right = 0x05,
		CenterVertical = 0x10,
		CenterHorizontal = 0x01,
		Center = 0x11
	}

	public enum TextAlignment
	{
		Inherit = 0,
		Gravity = 1,
		TextStart = 2,
		TextEnd = 3,
		Center = 4
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3
	}

	public enum MeasureSpecMode
	{
		Unspecified = 0,
		Exactly = 0x40000000,
		AtMost = int.MinValue
	}

	public interface IMenu : IJavaObject
	{
	}

	public sealed class MotionEvent : Java.Lang.Object
	{
		float _x;
		float _y;

		MotionEvent()
		{
		}

		public MotionEventActions Action { get; private set; }

		public int ActionIndex { get; private set; }

		public float RawX { get; private set; }

		public float RawY { get; private set; }

		public float GetX()
		{
			return _x;
		}

		public float GetY()
		{
			return _y;
		}

		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
		{
			return new MotionEvent { Action = action, RawX = x, RawY = y, _x = x, _y = y };
		}
	}

	public class TouchDelegate : Java.Lang.Object
	{
	}

	public sealed class ViewTreeObserver : Java.Lang.Object
	{
		/// <summary>
		/// Never raised in this stub. Android raises it when a view in the tree scrolls, and
		/// ScrollTo here does not.
		/// </summary>
		public event EventHandler ScrollChanged;
	}

	public sealed class ViewPropertyAnimator : Java.Lang.Object
	{
		readonly View _view;
		float? _scaleX;
		float? _scaleY;
		long _duration = 300;

		/// <summary>
		/// Scale values reach the view only through WithEndAction here. Android's animator starts
		/// by itself and animates to them even when no end action is given.
		/// </summary>
		internal ViewPropertyAnimator(View view)
		{
			_view = view;
		}

		public ViewPropertyAnimator ScaleX(float value)
		{
			_scaleX = value;
			return this;
		}

		public ViewPropertyAnimator ScaleY(float value)
		{
			_scaleY = value;
			return this;
		}

		public ViewPropertyAnimator SetDuration(long duration)
		{
			_duration = duration;
			return this;
		}

		/// <summary>
		/// The animation ends after its duration, on the main thread: the view takes the end values, then the
		/// action runs.
		/// </summary>
		public ViewPropertyAnimator WithEndAction(Java.Lang.Runnable runnable)
		{
			new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(() =>
			{
				_view.ScaleX = _scaleX ?? _view.ScaleX;
				_view.ScaleY = _scaleY ?? _view.ScaleY;
				runnable.Run();
			}, _duration);
			return this;
		}
	}

	public class View : Java.Lang.Object
	{
		public View(Context context)
		{
			Context = context;
		}

		public View(Context context, Android.Util.IAttributeSet attrs) : this(context)
		{
		}

		public View(Context context, Android.Util.IAttributeSet attrs, int defStyle) : this(context)
		{
		}

		protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public Context Context { get; private set; }

		public Resources Resources { get { return Context == null ? null : Context.Resources; } }

		public string ContentDescription { get; set; }

		public ViewGroup.LayoutParams LayoutParameters { get; set; }

		public ViewStates Visibility { get; set; }

		public Java.Lang.Object Tag { get; set; }

		public TextAlignment TextAlignment { get; set; }

		public Drawable Background { get; set; }

		public TouchDelegate TouchDelegate { get; set; }

		public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();

		public bool HorizontalScrollBarEnabled { get; set; }

		public bool VerticalScrollBarEnabled { get; set; }

		public int ScrollX { get; set; }

		public float ScaleX { get; set; } = 1;

		public float ScaleY { get; set; } = 1;

		public int MeasuredWidth { get; private set; }

		public int MeasuredHeight { get; private set; }

		public int Left { get; private set; }

		public int Top { get; private set; }

		public int Right { get; private set; }

		public int Bottom { get; private set; }

		public event EventHandler Click;

		public event EventHandler<TouchEventArgs> Touch;

		IOnTouchListener _touchListener;

		public void SetOnTouchListener(IOnTouchListener listener)
		{
			_touchListener = listener;
		}

		internal bool HasTouchListener
		{
			get { return _touchListener != null; }
		}

		internal bool HasClickListener
		{
			get { return Click != null; }
		}

		/// <summary>
		/// A click on this view, handed to its click listeners.
		/// </summary>
		public bool PerformClick()
		{
			var click = Click;
			if (click == null)
				return false;
			click(this, EventArgs.Empty);
			return true;
		}

		/// <summary>
		/// A touch on this view, handed to its touch listener.
		/// </summary>
		public bool DispatchTouchEvent(MotionEvent e)
		{
			// Only the listener set with SetOnTouchListener gets the event. Touch handlers are
			// never called, and a ViewGroup passes nothing on to its children, whereas Android
			// goes on to the view's own touch handling and to its children.
			return _touchListener != null && _touchListener.OnTouch(this, e);
		}

		/// <summary>
		/// The arguments are dropped; Android keeps them as the view's padding.
		/// </summary>
		public void SetPadding(int left, int top, int right, int bottom)
		{
		}

		public virtual void SetBackgroundColor(Color color)
		{
			Background = new ColorDrawable(color);
		}

		public void SetBackgroundResource(int resid)
		{
			Background = new BitmapDrawable(BitmapFactory.DecodeResource(Resources, resid));
		}

		public void SetBackgroundDrawable(Drawable background)
		{
			Background = background;
		}

		public void SetWillNotDraw(bool willNotDraw)
		{
		}

		public void Invalidate()
		{
		}

		public void DestroyDrawingCache()
		{
		}

		public ViewPropertyAnimator Animate()
		{
			return new ViewPropertyAnimator(this);
		}

		public void ScrollTo(int x, int y)
		{
			// The y argument is ignored; Android sets ScrollY too.
			ScrollX = x;
		}

		public void GetDrawingRect(Rect outRect)
		{
			outRect.Set(ScrollX, 0, ScrollX + Right - Left, Bottom - Top);
		}

		public virtual void Draw(Canvas canvas)
		{
		}

		public void Measure(int widthMeasureSpec, int heightMeasureSpec)
		{
			OnMeasure(widthMeasureSpec, heightMeasureSpec);
		}

		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			// Takes the spec's size whatever its mode. For Unspecified, Android's default gives
			// the suggested minimum size instead, so a spec of 500 with Unspecified gives 500 here
			// but 0 on Android for a view with no background.
			SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
		}

		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
		{
			MeasuredWidth = measuredWidth;
			MeasuredHeight = measuredHeight;
		}

		public void Layout(int l, int t, int r, int b)
		{
			var changed = l != Left || t != Top || r != Right || b != Bottom;
			Left = l;
			Top = t;
			Right = r;
			Bottom = b;
			OnLayout(changed, l, t, r, b);
		}

		protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
		}

		public interface IOnTouchListener : IJavaObject
		{
			bool OnTouch(View v, MotionEvent e);
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e)
			{
				Handled = handled;
				Event = e;
			}

			public bool Handled { get; set; }

			public MotionEvent Event { get; private set; }
		}

		public static class MeasureSpec
		{
			const int ModeMask = 0x3 << 30;

			public static int MakeMeasureSpec(int size, MeasureSpecMode mode)
			{
				return (size & ~ModeMask) | ((int)mode & ModeMask);
			}

			public static int GetSize(int measureSpec)
			{
				return measureSpec & ~ModeMask;
			}

		}
	}

	public abstract class ViewGroup : View
	{
		readonly List<View> _children = new List<View>();

		protected ViewGroup(Context context) : base(context)
		{
		}

		protected ViewGroup(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected ViewGroup(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
		}

		protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public int ChildCount { get { return _children.Count; } }

		public virtual void AddView(View child)
		{
			// Sets no parent and accepts a child twice. Android throws if the child already has a
			// parent.
			_children.Add(child);
		}

		public virtual void RemoveAllViews()
		{
			_children.Clear();
		}

		public View GetChildAt(int index)
		{
			return index >= 0 && index < _children.Count ? _children[index] : null;
		}

		public int IndexOfChild(View child)
		{
			return _children.IndexOf(child);
		}

		protected abstract override void OnLayout(bool changed, int l, int t, int r, int b);

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }

			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height)
			{
			}

			/// <summary>
			/// The margins are dropped; Android keeps them on the parameters.
			/// </summary>
			public void SetMargins(int left, int top, int right, int bottom)
			{
			}
		}
	}

	/// <summary>
	/// Receives the device's orientation in degrees while enabled. The stand-in device has no sensor that
	/// reports by itself: its angles come through OnOrientationChanged.
	/// </summary>
	public abstract class OrientationEventListener : Java.Lang.Object
	{
		protected OrientationEventListener(Context context) : this(context, SensorDelay.Normal)
		{
		}

		protected OrientationEventListener(Context context, SensorDelay rate)
		{
		}

		protected OrientationEventListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public void Enable()
		{
		}

		public abstract void OnOrientationChanged(int orientation);
	}

	public class GestureDetector : Java.Lang.Object
	{
		public GestureDetector(Context context, IOnGestureListener listener)
		{
		}

		public bool OnTouchEvent(MotionEvent e)
		{
			// Never calls the listener. Android detects downs, scrolls, taps and flings and
			// returns what the listener returned.
			return false;
		}

		public interface IOnGestureListener : IJavaObject
		{
			bool OnDown(MotionEvent e);

			bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);

			bool OnSingleTapUp(MotionEvent e);

			bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
		}

		public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
		{
			public virtual bool OnDown(MotionEvent e)
			{
				return false;
			}

			public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
			{
				return false;
			}

			public virtual bool OnSingleTapUp(MotionEvent e)
			{
				return false;
			}

			public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
			{
				return false;
			}
		}
	}
}
