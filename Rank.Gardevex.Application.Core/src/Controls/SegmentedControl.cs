/*
 * Describes a segmented selector as a Xamarin.Forms view that holds only bindable state: a
 * sequence of segment definitions (index, text, action, style id), colours, text size, outline
 * thickness and the selected index. The constructor fills in theme-based defaults. Each wrapper
 * property writes through its BindableProperty, so values set in code and values set through
 * bindings end up in the same place.
 */
using System;
using System.Collections.Generic;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    /// <summary>
    /// Plain data for one segment; Action is stored here, and nothing in this class calls it.
    /// </summary>
    public class SegmentDefinition
    {
        public SegmentDefinition()
        {
        }

        public int Index { get; set; }

        public string Text { get; set; }

        public Action Action { get; set; }

        public string StyleId { get; set; }
    }

    public class SegmentedControl : View
    {
        public static readonly BindableProperty SegmentsProperty =
            BindableProperty.Create<SegmentedControl, IEnumerable<SegmentDefinition>>(
                control => control.Segments, null);

        public static readonly BindableProperty ForeColorProperty =
            BindableProperty.Create<SegmentedControl, Color>(control => control.ForeColor, default(Color));

        public static readonly BindableProperty SelectedForeColorProperty =
            BindableProperty.Create<SegmentedControl, Color>(control => control.SelectedForeColor, default(Color));

        /// <summary>
        /// The default is read from Theme.Current once, when the type is first initialised, so
        /// later theme changes do not alter it.
        /// </summary>
        public static readonly BindableProperty TextSizeProperty =
            BindableProperty.Create<SegmentedControl, int>(
                p => p.TextSize,
                Theme.Current.TabFontSize);

        /// <summary>
        /// TwoWay by default, so a selection change made by the control flows back to a bound view
        /// model without an explicit binding mode.
        /// </summary>
        public static readonly BindableProperty SelectedSegmentIndexProperty =
            BindableProperty.Create<SegmentedControl, int>(
                p => p.SelectedSegmentIndex,
                defaultValue: 0,
                defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The bindable default of 1 is overridden to 10 by the constructor for every instance
        /// created through it.
        /// </summary>
        public static readonly BindableProperty OutlineThicknessProperty =
            BindableProperty.Create<SegmentedControl, double>(control => control.OutlineThickness, 1);

        private String automationId;

        public SegmentedControl()
        {
            // Platform-dependent: Android gets LightGray and the other platforms get Primary.
            ForeColor = Device.OnPlatform(
                    iOS: Theme.Current.Primary,
                    Android: Theme.Current.LightGray,
                    WinPhone: Theme.Current.Primary);

            SelectedForeColor = Theme.Current.White;
            BackgroundColor = Theme.Current.BackgroundGray;

            OutlineThickness = 10;

            HeightRequest = Theme.Current.SegmentedControlHeight;
        }

        /// <summary>
        /// Keeps its own backing field rather than a BindableProperty, so it cannot be the target
        /// of a binding.
        /// </summary>
        public string AutomationId
        {
            get { return this.automationId; }

            set
            {
                if (string.Equals(this.automationId, value)) return;

                this.automationId = value;
                OnPropertyChanged("AutomationId");
                // The value is mirrored into StyleId after the change notification, so both
                // identifiers stay equal whenever this setter is used.
                this.StyleId = value;
            }
        }

        public Color ForeColor
        {
            get { return (Color)GetValue(ForeColorProperty); }

            set
            {
                // Returns early on an equal colour, so assigning the same value raises no
                // notification.
                if (ForeColor == value) return;

                SetValue(ForeColorProperty, value);
                OnPropertyChanged("ForeColor");
            }
        }

        public Color SelectedForeColor
        {
            get { return (Color)GetValue(SelectedForeColorProperty); }

            set
            {
                if (SelectedForeColor == value) return;

                SetValue(SelectedForeColorProperty, value);
                OnPropertyChanged("SelectedForeColor");
            }
        }

        public double OutlineThickness
        {
            get { return (double)GetValue(OutlineThicknessProperty); }

            set
            {
                if (OutlineThickness == value) return;

                SetValue(OutlineThicknessProperty, value);
                OnPropertyChanged("OutlineThickness");
            }
        }
 
        public IEnumerable<SegmentDefinition> Segments
        {
            get { return (IEnumerable<SegmentDefinition>)GetValue(SegmentsProperty); }

            set
            {
                // The comparison is by reference, so adding items to the same collection is not
                // detected; assign a new sequence to refresh.
                if (Segments == value) return;

                SetValue(SegmentsProperty, value);
                OnPropertyChanged("Segments");
            }
        }

        public int SelectedSegmentIndex
        {
            get { return (int)GetValue(SelectedSegmentIndexProperty); }

            set
            {
                // An unchanged index returns early, so re-selecting the current segment produces
                // no notification.
                if (SelectedSegmentIndex == value) return;

                SetValue(SelectedSegmentIndexProperty, value);
                OnPropertyChanged("SelectedSegmentIndex");
            }
        }

        public int TextSize
        {
            get { return (int)GetValue(TextSizeProperty); }

            set
            {
                if (TextSize == value) return;

                SetValue(TextSizeProperty, value);
                OnPropertyChanged("TextSize");
            }
        }
    }
}
