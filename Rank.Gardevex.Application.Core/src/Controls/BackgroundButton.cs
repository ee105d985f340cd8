/*
 * Draws a tappable button as a translucent dark box with a centered text label on top, and runs a
 * bound command when it is tapped. The constructor adds the box, then LayoutButton adds the label
 * and subscribes Render to Rect changes and to the label's Loaded event. Render sizes the box to
 * the control's rectangle and places the label inside it. A tap plays a short scale animation
 * through ActionSynchronizer before the command runs.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class BackgroundButton : LayoutControl
    {
        public BoxView _box;
        private CustomFontLabel _label;
        private double _innerPadding;

        public BackgroundButton()
        {
	        _box = new BoxView {Color = Color.FromRgb(3, 37, 43), Opacity = 0.5};
            Children.Add(_box);

            // LayoutButton must run after the box is added, because Render positions the label
            // relative to _box.
            LayoutButton();

            AddTapGestureRecognizer();

        }

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create<BackgroundButton, ICommand>(control => control.Command, null, BindingMode.OneWay);

		public static readonly BindableProperty TextProperty =
            BindableProperty.Create<BackgroundButton, string>(control => control.Text, null, BindingMode.OneWay,
                propertyChanged: TextChanged);

	    public static readonly BindableProperty InnerPaddingProperty =
		    BindableProperty.Create<BackgroundButton, double>(control => control.InnerPadding, 0d, BindingMode.OneWay,
			    propertyChanged: InnerPaddingChanged);

        static void InnerPaddingChanged(BindableObject bindable, double oldValue, double newValue)
        {
	        // Mirrors the bindable value into _innerPadding, the field that Render reads; a
	        // padding change alone does not re-render.
	        var button = (BackgroundButton) bindable;
	        button._innerPadding = newValue;
        }

        static void TextChanged(BindableObject bindable, string oldValue, string newValue)
	    {
		    var button = ((BackgroundButton) bindable);
		    // Relies on _label already existing, which LayoutButton guarantees during
		    // construction.
		    button._label.Text = newValue;
	    }

	    private bool animate;

        public virtual void LayoutButton()
        {
            _label = new CustomFontLabel
            {
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };
            Children.Add(_label);

            // Auto height lets Render center the label vertically using its measured height.
            _label.Height(L.AutoSize, true);

            PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == RectProperty.PropertyName)
                    Render();
            };

            // Animation is on by default.
            Animate = true;

            _label.Loaded += (sender, args) => Render();
        }

        public virtual void Render()
        {
            var rect = (Rectangle)GetValue(RectProperty);

            // Only the size is replaced, so the box keeps its current X and Y.
            var boxRect = _box.Rect();
            boxRect.Width = rect.Width;
            boxRect.Height = rect.Height;
            _box.Set(boxRect);

	    // Padding is taken off both sides. Vertically the label is centered in the box and shifted
	    // 2 down: a box at Y 0 and 50 high with a 20-high label gives Top 0 + 15 + 2 = 17.
	    _label.Width(width: rect.Width - 2 * _innerPadding)
		  .CenterX(container: _box)
		  .Top(boxRect.Y + (boxRect.Height - _label.Rect().Height) / 2 + 2);

            Layout(rect);
            DoLayout();
        }

        public string AutomationId
        {
	        // The automation id is stored on the label's StyleId rather than on the button itself.
	        get { return _label.StyleId; }
	        set
	        {
		        if (string.Equals(AutomationId, value, StringComparison.Ordinal))
			        return;

		        _label.StyleId = value;
		        OnPropertyChanged();
	        }
        }

        public bool Animate
	    {
		    get { return animate; }
		    set
		    {
			    if (animate == value)
					return;

				animate = value;
			    OnPropertyChanged();
		    }
	    }

        private void AddTapGestureRecognizer()
        {
            TapGestureRecognizer tapRecognizer = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };

            tapRecognizer.Tapped += async (sender, args) =>
            {
				// The conditions short-circuit, so no animation plays when Command is null or
				// cannot execute; the command runs only if the awaited Sync result is true.
				if (Command != null && Command.CanExecute(BindingContext) && await ActionSynchronizer.Current.Sync(AnimateButton) )
	                Command.Execute(BindingContext);
            };

            GestureRecognizers.Add(tapRecognizer);
        }

        async Task AnimateButton()
        {
            // Shrinks to 80% over 100 ms and grows back over another 100 ms.
            if (Animate)
	        {
		        await this.ScaleTo(0.8, 100);
		        await this.ScaleTo(1, 100);
			}
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                // An ordinal comparison skips a redundant set and change notification; TextChanged
                // then copies the new value to the label.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                    return;

                SetValue(TextProperty, value);
                OnPropertyChanged();

            }
        }

	    public string TextStyle
	    {
		    // The text style is kept in the label's ClassId.
		    get { return _label.ClassId; }
		    set
		    {
			    if (string.Equals(TextStyle, value, StringComparison.Ordinal))
				    return;

			    _label.ClassId = value;
			    OnPropertyChanged();

		    }
	    }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set
            {
                if (Command == value)
                    return;

                SetValue(CommandProperty, value);
                OnPropertyChanged();

            }
        }

	    public double InnerPadding
	    {
		    get { return (double)GetValue(InnerPaddingProperty); }
		    set
		    {
			    // Compares against the mirrored field, which InnerPaddingChanged keeps equal to
			    // the bindable value.
			    if (_innerPadding == value)
				    return;

			    SetValue(InnerPaddingProperty, value);
			    OnPropertyChanged();

		    }
	    }
    }
}
