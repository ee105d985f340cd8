/*
 * A label that runs a bound command when tapped once, after a shrink-and-restore animation. The
 * constructor attaches a single-tap recognizer. Its Tapped handler checks Command against the
 * BindingContext, awaits the animation through ActionSynchronizer, and executes the command only
 * when that call returns true. Dispose detaches the handler and clears the recognizers.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Rank.Gardevex.Application.Core.Services;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class TappableCustomFontLabel : CustomFontLabel, IDisposable
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create<TappableCustomFontLabel, ICommand>(control => control.Command, null, BindingMode.OneWay);
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _animate;
        private TapGestureRecognizer _gesture;
 
        public TappableCustomFontLabel()
        {
            Animate = true;

            _gesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            _gesture.Tapped += Tapped;
            GestureRecognizers.Add(_gesture);
        }
 
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set
            {
                // Assigning the same command again skips SetValue and the extra change
                // notification.
                if (Command == value) return;
                SetValue(CommandProperty, value);
                OnPropertyChanged("Command");
            }
        }

        public bool Animate
        {
            get { return _animate; }
            set
            {
                if (_animate == value) return;
                _animate = value;
                OnPropertyChanged("Animate");
            }
        }

        async void Tapped(object sender, EventArgs e)
        {
            // CanExecute and Execute both receive BindingContext as their parameter, so a command
            // bound to a list item sees that item.
            if (this.Command != null && this.Command.CanExecute(this.BindingContext))
            {
                // Command is read again after this await, so the command executed is whatever
                // Command holds once the call completes.
                var result = await ActionSynchronizer.Current.Sync(AnimateTap);
                if (result)
                    this.Command.Execute(this.BindingContext);
            }
        }

        public void Dispose()
        {
            if (_gesture != null)
            {
                _gesture.Tapped -= Tapped;
                _gesture = null;
            }
            // This removes every recognizer on the label, including any added elsewhere, not just
            // this one.
            GestureRecognizers.Clear();
        }

        private async Task AnimateTap()
        {
            if (Animate)
            {
                // The label shrinks to half size over 100 ms, then returns to full size over 100
                // ms, about 200 ms in total. With Animate false the task completes at once.
                await this.ScaleTo(0.5, 100);
                await this.ScaleTo(1, 100);
            }
        }


    }
}
