/*
 * Arranges child views at absolute rectangles given through an attached Rect property, either at
 * once or animated, and raises LayoutChanged after each pass. Setting Command installs a
 * single-tap recognizer. A tap plays a shrink-and-restore animation through ActionSynchronizer,
 * then executes the command with the binding context. Rect also sizes a LayoutControl placed
 * directly in a ScrollView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Rank.Gardevex.Application.Core.Services;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class LayoutControl : LayoutControl<View>
    {
        /// <summary>
        /// Every change runs CommandChanged, which rebuilds the tap recognizer, so setting Command
        /// directly or through a binding both wire up tapping.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create<LayoutControl, ICommand>(control => control.Command, null, BindingMode.OneWay, null,
                CommandChanged);

        /// <summary>
        /// Attached to any View with Rectangle.Zero as default, so a child never given a Rect is
        /// laid out at the origin with zero size.
        /// </summary>
        public static readonly BindableProperty RectProperty = BindableProperty.CreateAttached("Rect",
            typeof(Rectangle), typeof(View), Rectangle.Zero, BindingMode.TwoWay, null, RectChanged);
        /// <summary>
        /// Replaced each time Command changes to a non-null value, so the Tapped handler is
        /// attached to the newest recognizer.
        /// </summary>
        private TapGestureRecognizer _gesture;

        public LayoutControl()
        {
        }

        private async void Tapped(object sender, EventArgs e)
        {
            // CanExecute is checked once before the animation and not again before Execute.
            if (Command != null && Command.CanExecute(BindingContext))
            {
                // The command runs only when the synchronized animation call returns true.
                var confirmed = await ActionSynchronizer.Current.Sync(AnimateDisplayPage);

                if (confirmed)
                {
                    Command.Execute(BindingContext);
                }
            }
        }

        private async Task AnimateDisplayPage()
        {
            // Shrink and restore the control, 100 milliseconds each way
            await this.ScaleTo(0.5, 100);
            await this.ScaleTo(1, 100);
        }

        // Command
        private static void CommandChanged(BindableObject bindable, ICommand oldvalue, ICommand newvalue)
        {
            var layoutControl = (LayoutControl)bindable;
            // Removes every recognizer on the control, not only the one added here, so a null
            // command leaves the control with no tap handling.
            layoutControl.GestureRecognizers.Clear();

            if (newvalue == null)
            {
                return;
            }

            layoutControl._gesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
            };

            layoutControl._gesture.Tapped += layoutControl.Tapped;

            layoutControl.GestureRecognizers.Add(layoutControl._gesture);
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set
            {
                // Returns early for the same instance, so no duplicate Command change notification
                // is raised.
                if (Command == value)
                {
                    return;
                }

                SetValue(CommandProperty, value);
                OnPropertyChanged("Command");
            }
        }

        public event EventHandler LayoutChanged;

        // Attached Properties
        private static void RectChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var view = (View)bindable;

            // Only a LayoutControl whose parent is a ScrollView copies the size. For example, Rect
            // (0, 0, 800, 600) sets WidthRequest 800 and HeightRequest 600, so the scroll view
            // measures the content at that size.
            if (view is LayoutControl && view.Parent is ScrollView)
            {
                var rect = (Rectangle)newvalue;
                view.WidthRequest = rect.Width;
                view.HeightRequest = rect.Height;
            }
        }

        public void DoLayout()
        {
            var rectangle = (Rectangle)GetValue(RectProperty);
            // Each child is still placed at its own Rect, not relative to this rectangle.
            LayoutChildren(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public async Task DoLayoutAnimated()
        {
            await LayoutChildrenAnimated();
        }

        // Overrides
        private async Task LayoutChildrenAnimated()
        {
            var tasks = new List<Task>(Children.Count);

            foreach (var child in Children)
            {
                var bounds = (Rectangle)(child.GetValue(RectProperty));
                // All LayoutTo animations start before any is awaited, so they run together, and
                // LayoutChanged follows only after the last one finishes.
                var layoutToTask = child.LayoutTo(bounds);
                tasks.Add(layoutToTask);
            }

            await Task.WhenAll(tasks);

            // Copying the handler first keeps an unsubscribe between the null check and the call
            // from causing a null invocation.
            var layoutChanged = LayoutChanged;
            if (layoutChanged != null)
            {
                layoutChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Places each child immediately at its attached Rect, whatever bounds are passed in.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            foreach (var child in Children)
            {
                var rectangle = (Rectangle)(child.GetValue(RectProperty));
                child.Layout(rectangle);

            }

            var layoutChanged = LayoutChanged;
            if (layoutChanged != null)
            {
                layoutChanged(this, EventArgs.Empty);
            }
        }
    }
}
