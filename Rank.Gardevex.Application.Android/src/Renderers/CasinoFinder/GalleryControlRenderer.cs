/*
 * Turns swipes on a gallery image into gallery navigation. When the renderer first gets an
 * element, it attaches a touch listener to the native image view. That listener passes every touch
 * event to a gesture detector. The detector's listener sorts flings by direction and raises
 * events, and the touch listener wires those events to the gallery's previous and next methods.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Rank.Gardevex.Application.Core.Controls;
using Android.Widget;
using Android.Text;
using Android.Util;
using Android.Text.Method;
using Android.Graphics;
using Android.Content.Res;
using Android.OS;
using AView = Android.Views.View;
using Android.Views;
using Android.Content;

namespace Rank.Gardevex.Application.Android.Renderers.CasinoFinder
{
	public class GalleryControlRenderer : ImageRenderer
	{
		public GalleryControlRenderer()
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
		{
			base.OnElementChanged(e);

			// The listener is attached only when there was no previous element, and it keeps the
			// gallery it was built with.
			if(e.OldElement == null)
			{
				var swipeTouchListener = new OnSwipeTouchListener((e.NewElement as Core.Controls.GalleryControl), Context);

				//set on swipe touch listener
				Control.SetOnTouchListener(swipeTouchListener);
			}
				
			ObjectDisposer.SubscribeElement(this, e.NewElement);
			AutomationRenderer.Render(e.NewElement, base.Control);
		}

	}

	public class OnSwipeTouchListener: Java.Lang.Object, AView.IOnTouchListener
	{
		readonly GestureDetector _gestureDetector;

		public OnSwipeTouchListener(Core.Controls.GalleryControl newElement, Context ctx)
		{			
			var gestureListener = new GestureListener();

			// A rightward swipe moves back and a leftward swipe moves forward, while vertical
			// swipes are left unwired.
			gestureListener.SwipeRight += delegate (object s, EventArgs e) { newElement.ShowPrevious(); };
			gestureListener.SwipeLeft += delegate (object s, EventArgs e) { newElement.ShowNext(); };

			_gestureDetector = new GestureDetector(ctx, gestureListener);
		}

	    public bool OnTouch(AView v, MotionEvent e)
	    {
	        // The detector's result tells Android whether this view consumed the event.
	        return _gestureDetector.OnTouchEvent(e);
	    }
	}

	public class GestureListener : GestureDetector.SimpleOnGestureListener
	{
	    /// <summary>
	    /// Both thresholds are compared with absolute values: distance is in pixels, and velocity
	    /// is in pixels per second as the detector reports it.
	    /// </summary>
	    const int SwipeThreshold = 100;
	    const int SwipeVelocityThreshold = 100;

	    public event EventHandler SwipeBottom;
	    public event EventHandler SwipeLeft;
	    public event EventHandler SwipeRight;
	    public event EventHandler SwipeTop;

	    protected virtual void OnSwipeBottom()
	    {
	        SwipeBottom?.Invoke(this, EventArgs.Empty);
	    }

	    protected virtual void OnSwipeLeft()
	    {
	        SwipeLeft?.Invoke(this, EventArgs.Empty);
	    }

	    protected virtual void OnSwipeRight()
	    {
	        SwipeRight?.Invoke(this, EventArgs.Empty);
	    }

	    protected virtual void OnSwipeTop()
	    {
	        SwipeTop?.Invoke(this, EventArgs.Empty);
	    }

	    public override bool OnDown(MotionEvent e)
	    {
	        // Returning true on the down event keeps the detector receiving the rest of the
	        // gesture, and without it no fling would reach OnFling.
	        return true;
	    }

	    public override bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
	    {
	        return true;
	    }

	    public override bool OnSingleTapUp(MotionEvent e)
	    {
	        return true;
	    }

	    public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
	    {
	        // Example: a move from (50,100) to (250,130) at 500 px/s gives diffX 200 and diffY 30,
	        // so it is horizontal. Both thresholds are passed and diffX is positive, so a right
	        // swipe is raised. A move of exactly 100 does not count.
	        float diffY = e2.GetY() - e1.GetY();
	        float diffX = e2.GetX() - e1.GetX();
	        if (Math.Abs(diffX) > Math.Abs(diffY))
	        {
	            if (Math.Abs(diffX) > SwipeThreshold && Math.Abs(velocityX) > SwipeVelocityThreshold)
	            {
	                if (diffX > 0)
	                {
	                    OnSwipeRight();
	                }
	                else
	                {
	                    OnSwipeLeft();
	                }
	            }
	        }
	        else if (Math.Abs(diffY) > SwipeThreshold && Math.Abs(velocityY) > SwipeVelocityThreshold)
	        {
	            if (diffY > 0)
	            {
	                OnSwipeBottom();
	            }
	            else
	            {
	                OnSwipeTop();
	            }
	        }

	        return false;
	    }
	}
}
