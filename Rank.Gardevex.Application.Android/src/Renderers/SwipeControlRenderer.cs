/*
 * Turns touches on a SwipeControl into commands. The renderer places a native GridView and
 * attaches a touch listener that tracks the finger from its down point. Moves send the horizontal
 * offset through ShiftCommand. A release after moving past the threshold sends SwipeCommand with a
 * direction, and a release near the start sends TapCommand. At the end of a gesture the shift is
 * reset to zero with a timing of 240.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core;
using SwipeDirection = Rank.Gardevex.Application.Core.Controls.SwipeDirection;

namespace Rank.Gardevex.Application.Android.Renderers
{
    public class SwipeControlRenderer : ViewRenderer<SwipeControl, global::Android.Widget.GridView>
    {
        public SwipeControlRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SwipeControl> e)
        {
            base.OnElementChanged(e);

            // subscribe to dispose request to make sure no reference leak
            this.SubscribeElement(e.NewElement);

            // A new GridView and listener are created on every element change, bound to that
            // change's new element.
            this.SetNativeControl(new global::Android.Widget.GridView(Context));

            SwipeControlTouchListener listener = new SwipeControlTouchListener(e.NewElement, this.Context);
            this.Control.SetOnTouchListener(listener);
        }
    }


    public class SwipeControlTouchListener : Java.Lang.Object, global::Android.Views.View.IOnTouchListener
    {
        /// <summary>
        /// The minimum distance, in raw screen pixels, for a swipe; shorter releases count as taps.
        /// </summary>
        const int SwipeSensitivity = 20;

        readonly SwipeControl _element;

        /// <summary>
        /// _lastAction lets Up or Cancel tell a drag apart from a plain press.
        /// </summary>
        MotionEventActions _lastAction;
        float _downX;
        float _downY;

        public SwipeControlTouchListener(SwipeControl newElement, Context ctx)
        {
            this._element = newElement;            
        }

        private void Swipe(SwipeDirection swipeDirection)
        {
            SwipeCommandArgument argument = new SwipeCommandArgument
            {
                SwipeDirection = swipeDirection,
                DataContext = _element.BindingContext
            };

            if (_element.SwipeCommand == null || !_element.SwipeCommand.CanExecute(argument))
            {
                return;
            }

            _element.SwipeCommand.Execute(argument);
        }

        void Shift(double shift, uint timing = 0)
        {
            ShiftCommandArgument argument = new ShiftCommandArgument
            {
                Shift = shift,
                DataContext = _element.BindingContext,
                Timing = timing
            };

            if (_element.ShiftCommand == null || !_element.ShiftCommand.CanExecute(argument))
            {
                return;
            }

            _element.ShiftCommand.Execute(argument);
        }

        public bool OnTouch (global::Android.Views.View v, MotionEvent e)
        {
            // Only the first pointer is handled; events for other pointers return false.
            if (e.ActionIndex > 0) return false;

            float currentX = e.RawX;
            float currentY = e.RawY;

            // Deltas are taken before the Down branch runs, so on Down they refer to the previous
            // gesture and are not used.
            float deltaX = (currentX - _downX);
            float deltaY = (currentY - _downY);
            float absDX = Math.Abs(deltaX);
            float absDY = Math.Abs(deltaY);

            if (e.Action == MotionEventActions.Down)
            {
                _downX = e.RawX;
                _downY = e.RawY;
            }
            else if (e.Action == MotionEventActions.Move)
            {
                Shift(deltaX);
            }
            else if (_lastAction == MotionEventActions.Move)
            {
                if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
                {
                    // The dominant axis decides the direction. Example: down at (100, 300) and up
                    // at (40, 310) give deltaX -60 and deltaY 10. Since 60 > 10 and 60 > 20, Left
                    // is sent.
                    if (absDX > absDY)
                    {
                        if (absDX > SwipeSensitivity)
                        {
                            Swipe(deltaX < 0 ? SwipeDirection.Left : SwipeDirection.Right);
                        }
                    }
                    else
                    {
                        if (absDY > SwipeSensitivity)
                        {
                            Swipe(deltaY < 0 ? SwipeDirection.Up : SwipeDirection.Down);
                        }
                    }
                    Shift(0, 240);
                }
            }

            // A release within 20 pixels on both axes also reaches this point after a short drag,
            // so it can follow the reset above. This path returns without updating _lastAction.
            if ((e.Action == MotionEventActions.Up) && (absDY < SwipeSensitivity && absDX < SwipeSensitivity))
            {
                if (_element.TapCommand != null && _element.TapCommand.CanExecute(_element.BindingContext))
                {
                    _element.TapCommand.Execute(_element.BindingContext);
                }
                Shift(0, 240);
                return true;
            }

            _lastAction = e.Action;
            return true;
        }

    }
}
