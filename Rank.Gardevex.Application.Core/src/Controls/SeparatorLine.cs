using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    /// <summary>
    /// A horizontal (or vertical) line of the given stroke, drawn by the platform renderer.
    /// </summary>
    public class SeparatorLine : BoxView
    {
        public static readonly BindableProperty StrokeProperty =
            BindableProperty.Create(nameof(Stroke), typeof(Color), typeof(SeparatorLine), Color.Default);

        public static readonly BindableProperty StrokeThicknessProperty =
            BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(SeparatorLine), 1d);

        public static readonly BindableProperty IsVerticalProperty =
            BindableProperty.Create(nameof(IsVertical), typeof(bool), typeof(SeparatorLine), false);

        public Color Stroke
        {
            get { return (Color)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        public bool IsVertical
        {
            get { return (bool)GetValue(IsVerticalProperty); }
            set { SetValue(IsVerticalProperty, value); }
        }
    }
}
