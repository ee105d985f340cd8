/*
 * Makes a StackLayout run a bound command on a single tap, passing its own BindingContext as the
 * parameter; the command sits in a one-way bindable property.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class TappableStackLayout : StackLayout
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create<TappableStackLayout, ICommand>(
                control => control.Command,
                null, BindingMode.OneWay);

        public TappableStackLayout()
        {
            var singleTapRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };

            singleTapRecognizer.Tapped += (sender, args) =>
            {
                // A missing command, or CanExecute returning false for the current BindingContext,
                // makes the tap do nothing.
                if (Command != null && Command.CanExecute(BindingContext))
                    Command.Execute(BindingContext);
            };

            GestureRecognizers.Add(singleTapRecognizer);
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set
            {
                // Assigning the same instance again returns early and raises no change
                // notification.
                if (Command == value)
                    return;
                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
