using System.Threading.Tasks;
using Android.Views;

namespace Rank.Gardevex.Application.Android.Support
{
    /// <summary>
    /// Measuring and animating native views. Sizes are in pixels.
    /// </summary>
    public static class ViewExtensions
    {
        /// <summary>
        /// The height the view takes when laid out at the given width.
        /// </summary>
        public static int GetHeight(this View view, int width)
        {
            view.Measure(View.MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
            return view.MeasuredHeight;
        }

        /// <summary>
        /// The width the view takes when laid out at the given height.
        /// </summary>
        public static int GetWidth(this View view, int height)
        {
            view.Measure(View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified), View.MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
            return view.MeasuredWidth;
        }

        /// <summary>
        /// Shrinks the view to 80% and back over 100 ms each way, as the shared controls do on a tap;
        /// the task completes when the view is back at full size.
        /// </summary>
        public static Task AnimatePush(this View view)
        {
            var pushed = new TaskCompletionSource<bool>();
            view.Animate().ScaleX(0.8f).ScaleY(0.8f).SetDuration(100).WithEndAction(new Java.Lang.Runnable(() =>
                view.Animate().ScaleX(1).ScaleY(1).SetDuration(100).WithEndAction(new Java.Lang.Runnable(() => pushed.SetResult(true)))));
            return pushed.Task;
        }
    }
}
