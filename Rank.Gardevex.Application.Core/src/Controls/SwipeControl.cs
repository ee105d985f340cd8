/*
 * Extends Image with three bindable commands for tap, swipe and shift gestures, so a bound view
 * model can supply the handlers. It also defines the argument objects those commands take. Each
 * command property is backed by a static BindableProperty, and its setter returns early when the
 * same command is assigned again. SwipeCommandArgument pairs a data context with a SwipeDirection,
 * and ShiftCommandArgument pairs it with a Shift distance and a Timing value.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class SwipeControl : Image
    {
        /// <summary>
        /// Each of the three properties defaults to null and binds one way, so values flow from the
        /// binding source into the control and are never written back.
        /// </summary>
        public static readonly BindableProperty SwipeCommandProperty = BindableProperty.Create<SwipeControl, Command<SwipeCommandArgument>>(control => control.SwipeCommand, null, BindingMode.OneWay);
        public static readonly BindableProperty TapCommandProperty = BindableProperty.Create<SwipeControl, ICommand>(control => control.TapCommand, null, BindingMode.OneWay);
        public static readonly BindableProperty ShiftCommandProperty = BindableProperty.Create<SwipeControl, Command<ShiftCommandArgument>>(control => control.ShiftCommand, null, BindingMode.OneWay);

        public SwipeControl()
        {
        }

        public ICommand TapCommand
        {
            get { return (ICommand)GetValue(TapCommandProperty); }
            set
            {
                // Returning on an unchanged assignment avoids raising a change notification for
                // the same command.
                if (TapCommand == value)
                    return;
                SetValue(TapCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public Command<SwipeCommandArgument> SwipeCommand
        {
            get { return (Command<SwipeCommandArgument>)GetValue(SwipeCommandProperty); }
            set
            {
                if (SwipeCommand == value)
                    return;
                SetValue(SwipeCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public Command<ShiftCommandArgument> ShiftCommand
        {
            get { return (Command<ShiftCommandArgument>)GetValue(ShiftCommandProperty); }
            set
            {
                if (ShiftCommand == value)
                    return;
                SetValue(ShiftCommandProperty, value);
                OnPropertyChanged();
            }
        }
    }

    public class SwipeCommandArgument
    {
        public object DataContext
        { get; set; }
        public SwipeDirection SwipeDirection { get; set; }
    }

    public class ShiftCommandArgument
    {
        public object DataContext
        { get; set; }
        public double Shift { get; set; }
        public UInt32 Timing { get; set; }

    }
}
