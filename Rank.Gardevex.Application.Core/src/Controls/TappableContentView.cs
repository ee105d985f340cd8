/*
 * Wraps content so that a single tap executes the bound Command, with the view's BindingContext as
 * parameter, when CanExecute allows it.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class TappableContentView : ContentView
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create<TappableContentView, ICommand>(control => control.Command, null, BindingMode.OneWay);

        public ICommand Command
        {
            get { return (ICommand) GetValue(CommandProperty); }
            set
            {
                if (Command == value) return;

                SetValue(CommandProperty, value);
                OnPropertyChanged("Command");
            }
        }

        public TappableContentView()
        {
            var gesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };

            // The recognizer is added once and reads Command at tap time, so changing Command
            // needs no rewiring and a null Command makes taps do nothing; unlike LayoutControl, no
            // animation plays.
            gesture.Tapped += (sender, args) => 
            {
                if (Command != null && Command.CanExecute(BindingContext))
                {
                    Command.Execute(BindingContext);
                }
            };

            GestureRecognizers.Add(gesture);
        }
    }
}
