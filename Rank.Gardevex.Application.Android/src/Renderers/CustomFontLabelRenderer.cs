/*
 * Applies an asset font, text size and line spacing from a CustomFontLabel to the native Android
 * text view, then fits the text to the layout rectangle. When the element changes, and when its
 * text or font settings change, three steps run in order. First the height is auto-sized at the
 * current width. Then a single line is shortened to a width limit with an ellipsis. Last, words
 * that overflow the height move into a second remainder label. Measurements go through the native
 * control, converting between dp and pixels with Theme.Current.
 */
using Android.Graphics;
using System;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Android.Support;

namespace Rank.Gardevex.Application.Android.Renderers {
    public class CustomFontLabelRenderer : GLabelRenderer {

        public CustomFontLabelRenderer() { }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e) {
            base.OnElementChanged(e);

            if (e.NewElement == null) {
                return;
            }

            // subscribe to dispose request to make sure no reference leak
            this.SubscribeElement(e.NewElement);

            var label = (CustomFontLabel)e.NewElement;

            if (label.FontFamily != null) {
                Typeface font = Typeface.CreateFromAsset(global::Xamarin.Forms.Forms.Context.Assets, label.FontFamily.FontFileName);
                Control.Typeface = font;
            }
            if (label.FontSize != 0) {
                Control.TextSize = (float)label.FontSize;
            }
            if (label.LineHeight != 0) {
                // Android's SetLineSpacing adds the first value in pixels and multiplies by the
                // second, so LineHeight acts as a multiplier.
                Control.SetLineSpacing(1, label.LineHeight);
            }

            // Lifting the line limit lets the measuring steps below see the full wrapped height.
            Control.SetMaxLines(int.MaxValue);

            // CalculateHeight runs first because it may write a new height that FillRemainder then
            // measures against.
            CalculateHeight(label);
            TruncateWidth();
            FillRemainder();
        }

        /// <summary>
        /// Rebuilds the text word by word, measuring after each word, and keeps words while the
        /// wrapped height fits the rect. Example: in "aa bb cc", if only "aa" fits, the kept text
        /// is "aa " (length 3), so the remainder gets Substring(3), which is "bb cc". When every
        /// word fits, the kept text is one character longer than the text, so the remainder is
        /// cleared.
        /// </summary>
        private void FillRemainder() {
            var remainder = ((CustomFontLabel)Element).TruncateRemainder;
            var rect = Element.Rect();

            if (Element == null || Element.Text == null || remainder == null || rect.Width <= 0 || rect.Height <= 0) {
                return;
            }

            string text = Element.Text.Replace("\r\n", " ");

            // remove duplicate whitespace
            while (text.Contains("  ")) {
                // Each pass trims and halves runs of spaces: "one  two   three" becomes "one two
                // three", then "one two three".
                text = text.Trim();
                text = text.Replace("  ", " ");
            }

            var additiveText = new StringBuilder();
            var keptText = new StringBuilder();

            foreach (var word in text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
                additiveText.AppendFormat("{0} ", word);
                Control.Text = additiveText.ToString();

                int h = Control.GetHeight(Theme.Current.ConvertDpToPixels(rect.Width));

                if (Theme.Current.ConvertDpToPixels(rect.Height) < h) {
                    break;
                }

                keptText.AppendFormat("{0} ", word);
            }
            Element.Text = keptText.ToString();

            if (keptText.Length < text.Length) {
                remainder.Text = text.Substring(keptText.Length);
            } else {
                remainder.Text = string.Empty;
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            base.OnElementPropertyChanged(sender, e);

            var label = Element as CustomFontLabel;

            if (label == null) {
                return;
            }

            if (e.PropertyName == "FontSize") {
                Control.TextSize = (float)label.FontSize;
            }

            if (e.PropertyName == "LineHeight") {
                Control.SetLineSpacing(1, label.LineHeight);
            }

            if (e.PropertyName == Xamarin.Forms.Label.TextProperty.PropertyName || e.PropertyName == "LineHeight" || e.PropertyName == Xamarin.Forms.Label.FontSizeProperty.PropertyName || e.PropertyName == Xamarin.Forms.Label.FontAttributesProperty.PropertyName || e.PropertyName == Xamarin.Forms.Label.FontProperty.PropertyName) {
                CalculateHeight(label);
                TruncateWidth();
                FillRemainder();
            }
        }

        /// <summary>
        /// Only labels with IsAutoSized set are resized. The new height is the wrapped text height
        /// at the rect's width, converted back to dp, and RaiseLoaded follows the update.
        /// </summary>
        private void CalculateHeight(CustomFontLabel element) {
            if (element == null || element.Text == null || !element.IsAutoSized) {
                return;
            }

            Rectangle rect = (Rectangle)element.GetValue(LayoutControl.RectProperty);
            int h = Control.GetHeight(Theme.Current.ConvertDpToPixels(rect.Width));
            rect.Height = Theme.Current.ConvertPixelsToDp(h);

            element.Set(rect);
            element.RaiseLoaded();
        }

        private void TruncateWidth() {
            var width = ((CustomFontLabel)Element).TruncateToWidth;
            if (Element == null || Element.Text == null || width <= 0) {
                return;
            }

            string text = Element.Text;

            var rect = Element.Rect();
            int w = Control.GetWidth(Theme.Current.ConvertDpToPixels(rect.Height));
            // Example: if "Grand Casino" is too wide, it becomes "Grand Casi...", then "Grand
            // Ca...", until the measured width fits or no text remains. The last measured width
            // becomes the rect width.
            while (Theme.Current.ConvertDpToPixels(width) < w && text.Length > 0) {
                // Drops two characters per pass, stopping once no characters remain.
                text = text.Substring(0, Math.Max(0, text.Length - 2));
                Control.Text = (text + "...");
                w = Control.GetWidth(Theme.Current.ConvertDpToPixels(rect.Height));
            }

            Element.Text = Control.Text;

            rect.Width = Theme.Current.ConvertPixelsToDp(w);
            Element.Set(rect);
        }
    }
}
