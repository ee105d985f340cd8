/*
 * Builds a tappable button from a transparent RoundedBox outline and a centered CustomFontLabel
 * inside a LayoutControl. The constructor adds the box, then LayoutButton adds the label and hooks
 * Render to both Rect changes and the label's Loaded event. Render stretches the box to the
 * control's rect, centers the label and sets a platform-specific corner radius. On a tap, an
 * optional scale animation runs through ActionSynchronizer.Current.Sync, and Command runs with the
 * BindingContext only when that call returns true. The bindable property callbacks push Text,
 * StrokeColor and InnerPadding into the child views.
 */
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
  public class FlatRoundedButton : LayoutControl
  {
    public RoundedBox _box;

    private CustomFontLabel _label;
    /// <summary>
    /// Cached copy of InnerPadding kept by InnerPaddingChanged; Render subtracts twice this value
    /// from the label width.
    /// </summary>
    private double _innerPadding;

    public static readonly BindableProperty CommandProperty = BindableProperty.Create<FlatRoundedButton, ICommand>(control => control.Command, null);
    public static readonly BindableProperty TextProperty = BindableProperty.Create<FlatRoundedButton, string>(control => control.Text, null, propertyChanged: TextChanged);
    public static readonly BindableProperty StrokeColorProperty = BindableProperty.Create<FlatRoundedButton, Color>(control => control.StrokeColor, Color.Red, propertyChanged: StrokeColorChanged);
    public static readonly BindableProperty InnerPaddingProperty = BindableProperty.Create<FlatRoundedButton, double>(control => control.InnerPadding, 0.0, propertyChanged: InnerPaddingChanged);

    /// <summary>
    /// _box must exist before LayoutButton runs, because the Render handlers that LayoutButton
    /// attaches read _box.
    /// </summary>
    public FlatRoundedButton()
    {
      _box = new RoundedBox
      {
        Color = Color.Transparent,
        StrokeThickness = Device.OnPlatform(1, 2, 1)
      };

      Children.Add(_box);

      LayoutButton();

      AddTapGestureRecognizer();
    }

    private static void InnerPaddingChanged(BindableObject bindable, double oldValue, double newValue)
    {
      var control = (FlatRoundedButton)bindable;
      // The InnerPadding setter compares against this field rather than the bindable value, so the
      // two must stay in step here.
      control._innerPadding = newValue;
    }

    private static void StrokeColorChanged(BindableObject bindable, Color oldvalue, Color newvalue)
    {
      var control = (FlatRoundedButton)bindable;
      control._box.Stroke = newvalue;
    }

    private static void TextChanged(BindableObject bindable, string oldValue, string newValue)
    {
      var control = (FlatRoundedButton)bindable;
      // _label is created in LayoutButton during construction, so it exists before any binding can
      // reach this callback.
      control._label.Text = newValue;
    }

    public virtual void LayoutButton()
    {
      _label = new CustomFontLabel
      {
        XAlign = TextAlignment.Center,
        YAlign = TextAlignment.Center
      };

      Children.Add(_label);
      _label.Height(L.AutoSize, true);

      PropertyChanged += (sender, args) =>
      {
        if (args.PropertyName == RectProperty.PropertyName)
        {
          Render();
        }
      };

      Animate = true;

      _label.Loaded += (sender, args) =>
      {
        Render();
      };
    }

    /// <summary>
    /// Worked example: with a 200x40 rect and padding 10, the label is 180 wide, a 20-high label
    /// sits at box Y + 12, the iOS radius is 37.6, and the Android radius is 20 times the screen
    /// density.
    /// </summary>
    public virtual void Render()
    {
      var rect = (Rectangle)GetValue(RectProperty);
      var boxRect = _box.Rect();
      boxRect.Width = rect.Width;
      boxRect.Height = rect.Height;
      _box.Set(boxRect);

      // The trailing + 2 moves the label two units below the exact vertical center.
      _label.Width(rect.Width - 2 * _innerPadding).CenterX(_box).Top(boxRect.Y + (boxRect.Height - _label.Rect().Height) / 2 + 2);

      Device.OnPlatform(iOS: () =>
      {
        _box.CornerRadius = rect.Height * 0.94;
      }, Android: ()=>
      {
        var density = GardevexApplication.Current.PlatformSpecificProvider.ScreenDensity;

        _box.CornerRadius = (rect.Height / 2) * density;
      });

      Layout(rect);
      DoLayout();
    }

    public string AutomationId
    {
      get { return _label.StyleId; }
      // The automation id is stored on the label's StyleId, not on the button itself.
      set
      {
        if (string.Equals(AutomationId, value, StringComparison.Ordinal))
          return;
        _label.StyleId = value;
        OnPropertyChanged();
      }
    }
    public Boolean Animate
    {
      get { return _animate; }
      set
      {
        if (_animate == value)
          return;
        _animate = value;
        OnPropertyChanged();
      }
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool _animate;

    void AddTapGestureRecognizer()
    {
      var tap = new TapGestureRecognizer
      {
        NumberOfTapsRequired = 1
      };

      // CanExecute is checked before the animation starts; a false result from Sync skips Execute
      // entirely.
      tap.Tapped += async (sender, args) =>
      {
        if (Command != null && Command.CanExecute(BindingContext))
        {
          // Sync receives the animation as a delegate, so the animation runs only if Sync invokes
          // it.
          var result = await ActionSynchronizer.Current.Sync(() => AnimateButton(), 0);

          if (result)
          {
            Command.Execute(BindingContext);
          }
        }
      };

      GestureRecognizers.Add(tap);
    }

    async Task AnimateButton()
    {
      // When Animate is false, the task completes at once, but the tap still goes through Sync.
      if (Animate)
      {
        // The button scales down to 80% and back, at 100 ms per step.
        await this.ScaleTo(0.8, 100);
        await this.ScaleTo(1, 100);
      }
    }

    /// <summary>
    /// A value set here lasts only until the next Render, which recomputes the radius from the rect
    /// height.
    /// </summary>
    public double CornerRadius
    {
      get { return _box.CornerRadius; }
      set
      {
        if (CornerRadius == value)
          return;
        _box.CornerRadius = value;
        OnPropertyChanged();
      }
    }

    public Color StrokeColor
    {
      get { return (Color)GetValue(StrokeColorProperty); }
      set
      {
        if (StrokeColor == value)
          return;
        SetValue(StrokeColorProperty, value);
        OnPropertyChanged();
      }
    }

    public string Text
    {
      get { return (string)GetValue(TextProperty); }
      set
      {
        if (string.Equals(Text, value, StringComparison.Ordinal))
          return;

        SetValue(TextProperty, value);
        OnPropertyChanged();
      }
    }

    public string TextStyle
    {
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
        // The comparison uses the cached _innerPadding, which InnerPaddingChanged updates after
        // SetValue.
        if (_innerPadding == value)
          return;

        SetValue(InnerPaddingProperty, value);
        OnPropertyChanged();
      }
    }
  }
}
