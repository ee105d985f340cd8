/*
 * Extends a ScrollView with bindable float Offset and Position properties and a command that runs
 * once scrolling settles. Every Position change goes through PositionChangedHandler, which cancels
 * the pending wait held in the shared _cts and starts a new one-second delay. Only when a delay
 * finishes uncancelled is PositionEasedCommand run with the current Position. For example, changes
 * at 0s, 0.5s and 0.8s give one run at about 1.8s.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class ScrollViewControl : ScrollView
    {
        public static readonly BindableProperty OffsetProperty;
        public static readonly BindableProperty PositionProperty;
        public static readonly BindableProperty PositionEasedCommandProperty;
        /// <summary>
        /// Belongs to the one wait still pending for this control and is replaced on each Position
        /// change.
        /// </summary>
        private CancellationTokenSource _cts;

        public ScrollViewControl()
        {
        }

        public ICommand PositionEasedCommand
        {
            get { return (ICommand)GetValue(PositionEasedCommandProperty); }
            set
            {
                // Equal values skip both storing and notification, as in the Offset and Position
                // setters.
                if (PositionEasedCommand == value)
                    return;
                SetValue(PositionEasedCommandProperty, value);
                OnPropertyChanged("PositionEasedCommand");
            }
        }

        private static BindableProperty.BindingPropertyChangedDelegate<float> bsp;
        private static void PositionChangedHandler(BindableObject bindable, float oldvalue, float newvalue)
        {
            var control = (ScrollViewControl)bindable;

            if (control._cts != null)
                control._cts.Cancel();

            control._cts = new CancellationTokenSource();

            // Start new delay task hooked into the cancellationtoken for this control object
            Task.Delay(1000, control._cts.Token).ContinueWith(t =>
            {
                // A cancelled delay means a newer Position change has started its own wait.
                if (t.IsCanceled)
                    return;

                // Start the respective command
                if (control.PositionEasedCommand != null && control.PositionEasedCommand.CanExecute(control.Position))
                {
                    // Position is read when the delay ends, so the command gets the latest value,
                    // not the one that started the wait.
                    control.PositionEasedCommand.Execute(control.Position);
                }
            });
        }

        /// <summary>
        /// Raises a notification without changing the value, so listeners can re-read Offset even
        /// if it is unchanged.
        /// </summary>
        public void RaiseOffsetChanged()
        {
            OnPropertyChanged(ScrollViewControl.OffsetProperty.PropertyName);
        }

        public void RaisePositionChanged()
        {
            OnPropertyChanged(ScrollViewControl.PositionProperty.PropertyName);
        }

        public float Offset
        {
            get
            {
                return (float)GetValue(OffsetProperty);
            }
            set
            {
                if (Offset == value)
                    return;

                SetValue(OffsetProperty, value);
                OnPropertyChanged("Offset");
            }
        }

        public float Position
        {
            get
            {
                return (float)GetValue(PositionProperty);
            }
            set
            {
                if (Position == value)
                    return;

                SetValue(PositionProperty, value);

                var handler = PositionChanged;
                if (handler != null)
                {
                    // Subscribers hear of the new value before the property-changed notification.
                    PositionChanged(this, Position);
                }

                OnPropertyChanged("Position");
            }
        }

        public event EventHandler<float> PositionChanged;

        public void ScrollTop()
        {
            // The setter ignores equal values, so stepping through 1 makes setting 0 a real change
            // even when Offset is already 0.
            Offset = 1;
            Offset = 0;
        }

        static ScrollViewControl()
        {
            OffsetProperty = BindableProperty.Create<ScrollViewControl, float>(control => control.Offset, 0f, propertyChanged: null);
            // Only Position has a change handler, so only it drives the delayed command.
            PositionProperty = BindableProperty.Create<ScrollViewControl, float>(control => control.Position, 0f, BindingMode.OneWay, propertyChanged: PositionChangedHandler);
            PositionEasedCommandProperty = BindableProperty.Create<ScrollViewControl, ICommand>(control => control.PositionEasedCommand, null);
        }
    }
}
