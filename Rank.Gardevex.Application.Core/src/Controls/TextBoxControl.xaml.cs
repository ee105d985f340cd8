/*
 * A text-entry control with a floating watermark label, built on a StackLayout and its XAML-named
 * Entry, label and separator. Typing in the Entry updates the bindable Text property. Setting Text
 * writes the value back to the Entry and moves the watermark. The watermark rises 16 units in a
 * superscript style when the field gains focus or holds text. It drops back in the original style
 * only once the field is unfocused and empty.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.Themes.Fonts;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    public partial class TextBoxControl : StackLayout
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create<TextBoxControl, string>(control => control.Text, null, BindingMode.TwoWay, propertyChanged: TextChanged);

        public static readonly BindableProperty WatermarkProperty =
            BindableProperty.Create<TextBoxControl, string>(control => control.Watermark, null, BindingMode.OneWay, propertyChanged: WatermarkChanged);

        /// <summary>
        /// Vertical distance the watermark moves upward, so its raised position is Y = -16 when it
        /// starts at 0.
        /// </summary>
        private const float WatermarkSwimY = 16;

        public TextBoxControl()
        {
            InitializeComponent();

            Separator.Stroke = Theme.Current.Primary;

            //Handle our own textchanged event, binding is not guaranteed to fire
            TextField.TextChanged += (sender, args) =>
            {
                // The Text setter returns early on an ordinal-equal value, so the echo from
                // TextChanged writing the same string back to the Entry stops there.
                Text = args.NewTextValue;
            };

            WatermarkLabel.ClassId = FakeOriginalFont.ClassId;

            // Focusing raises the watermark even on an empty field, and unfocusing asks to lower
            // it.
            TextField.Focused += (sender, args) => { SwimUpWatermark(); };
            TextField.Unfocused += (sender, args) => { ResetWatermark(); };
        }

        private static void TextChanged(BindableObject bindable, string oldvalue, string newvalue)
        {
            var c = (TextBoxControl)bindable;
            // Keeps the Entry in step when Text is set from a binding or code rather than by
            // typing.
            c.TextField.Text = newvalue;

            // Emptying the text only requests a reset; ResetWatermark still leaves the label up
            // while the Entry has focus.
            if (string.IsNullOrEmpty(newvalue))
                c.ResetWatermark();
            else
                c.SwimUpWatermark();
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

        private static void WatermarkChanged(BindableObject bindable, string oldvalue, string newvalue)
        {
            var c = (TextBoxControl)bindable;
            c.WatermarkLabel.Text = newvalue;
        }

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set
            {
                if (string.Equals(Watermark, value, StringComparison.Ordinal))
                    return;
                SetValue(WatermarkProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsPassword
        {
            get { return TextField.IsPassword; }

            set
            {
                if (IsPassword == value)
                    return;
                TextField.IsPassword = value;
                OnPropertyChanged();
            }
        }

        public string AutomationId
        {
            // The value is stored in the Entry's StyleId rather than on this layout.
            get { return TextField.StyleId; }
            set
            {
                if (string.Equals(AutomationId, value, StringComparison.Ordinal))
                    return;
                TextField.StyleId = value;
                OnPropertyChanged();
            }
        }

        private void SwimUpWatermark()
        {
            // Y of 0 marks the resting position, so repeated focus or text events never move the
            // label twice.
            if (WatermarkLabel.Y == 0)
            {
                WatermarkLabel.SetFont(FakeSuperscriptFont.FontFamily, FakeSuperscriptFont.FontSize, FakeSuperscriptFont.FontAttributes);
                WatermarkLabel.TextColor = FakeSuperscriptFont.TextColor;
                WatermarkLabel.LayoutTo(new Rectangle(WatermarkLabel.X, WatermarkLabel.Y - WatermarkSwimY, Width, Height));
            }
        }

        private void ResetWatermark()
        {
            // Every condition must hold: focus keeps the label raised while the user clears the
            // text, and the Y check skips an already-lowered label.
            if (!TextField.IsFocused && string.IsNullOrEmpty(TextField.Text) && string.IsNullOrEmpty(Text) && WatermarkLabel.Y != 0)
            {
                WatermarkLabel.SetFont(FakeOriginalFont.FontFamily, FakeOriginalFont.FontSize, FakeOriginalFont.FontAttributes);
                WatermarkLabel.TextColor = FakeOriginalFont.TextColor;
                WatermarkLabel.LayoutTo(new Rectangle(WatermarkLabel.X, 0, Width, Height));
            }
        }
    }
}
