/*
 * An Entry subclass that starts with white text on a transparent background. It exposes a bindable
 * HasBorder flag that defaults to true.
 */
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class TextBox : Entry
    {
    public static readonly BindableProperty HasBorderProperty = BindableProperty.Create(nameof (HasBorder), typeof (bool), typeof (TextBox), (object) true, BindingMode.OneWay);

    public TextBox()
    {
      this.TextColor = Color.White;
      this.BackgroundColor = Color.Transparent;
    }

    public bool HasBorder
    {
      get => (bool) this.GetValue(TextBox.HasBorderProperty);
      set
      {
        // Returning on an equal value means no change notification is raised when nothing changed.
        if (this.HasBorder == value)
          return;
        this.SetValue(TextBox.HasBorderProperty, (object) value);
        this.OnPropertyChanged("HasBorder");
      }
    }
}
}
