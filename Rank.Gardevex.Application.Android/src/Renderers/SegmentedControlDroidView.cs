/*
 * Builds a horizontal Android strip with one button per segment definition and marks the tapped
 * button as the selected one. Assigning Segments rebuilds the buttons, tags each one with its
 * child position and clears the selection. A tap, or a write to SelectedSegmentIndex, restyles
 * every button so that the chosen one gets white text and a layered indicator background. Taps go
 * through ActionSynchronizer, and a segment's Action runs only when its index differs from the
 * current one. Set the size and colour properties before Segments, because they are read only
 * while buttons are built or restyled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Themes;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using View = Android.Views.View;
using LayoutParams = Android.Widget.LinearLayout.LayoutParams;

namespace Rank.Gardevex.Application.Android.Renderers
{
	public class SegmentedControlDroidView : global::Android.Widget.LinearLayout
    {
        /// <summary>
        /// The sequence is kept as given and is enumerated again by each Count and foreach call on
        /// every rebuild or restyle.
        /// </summary>
        private IEnumerable<SegmentDefinition> _segments;
        /// <summary>
        /// After a rebuild this holds -1, so the first tap on any button, including index 0, counts
        /// as a change.
        /// </summary>
        private int _selectedIndex = 0;

        public SegmentedControlDroidView(Context context)
            : base(context)
        {
            Initialize();
        }

        public SegmentedControlDroidView(Context context, global::Android.Util.IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize();
        }

        public SegmentedControlDroidView(Context context, global::Android.Util.IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize();
        }

        protected SegmentedControlDroidView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Initialize();
        }

        public float TextSize { get; set; }

        public Color BackgroundColor { get; set; }

        public Color IndicatorColor { get; set; }

        public Color ForeColor { get; set; }

        public IEnumerable<SegmentDefinition> Segments
        {
            get
            {
                return _segments;
            }
            set
            {
                _segments = value;
                // The rebuild happens at once, but nothing is built while the native handle is
                // zero or the value is null.
                InitChildControls();
            }
        }

        public int SelectedSegmentIndex
        {
            get
            {
                return this._selectedIndex;
            }
            set
            {
                // Any int is stored here; restyling highlights only the child whose position
                // equals it, so for example 5 with three segments highlights none.
                this._selectedIndex = value;

                OnSegmentSelectionChanged(_selectedIndex);
            }
        }

        private void InitChildControls()
        {
            if (Handle == IntPtr.Zero || this._segments == null)
            {
                return;
            }
            // The selection is cleared here, but no restyle follows, so every new button starts
            // with the unselected look.
            _selectedIndex = -1;

            if (ChildCount > 0)
            {
                RemoveAllViews();
            }

            var numberOfSegments = _segments.Count();

            foreach (var currentSegment in _segments)
            {
                // Each click handler closes over this iteration's segment, so the handler calls
                // the Action of the button that was tapped.
                var segment = currentSegment;
                var btnSegment = new global::Android.Widget.Button(this.Context)
                {
                    Text = segment.Text.ToUpper(),
                    TextSize = TextSize,
                    Typeface = Typeface.CreateFromAsset(this.Context.Assets, Theme.Current.FuturaMedium.FontFileName)
                };

                if (!string.IsNullOrEmpty(segment.StyleId))
                {
                    btnSegment.ContentDescription = segment.StyleId;
                }

                btnSegment.Click += delegate(object sender, EventArgs e)
                {
                    ActionSynchronizer.Current.Sync(async delegate
                    {
                        var tappedElement = (global::Android.Widget.Button) sender;
                        // The unboxing cast depends on the Tag holding the int child index that is
                        // assigned right after AddView.
                        var tappedIndex = (int) tappedElement.Tag;
                        if (_selectedIndex != tappedIndex)
                        {
                            _selectedIndex = tappedIndex;
                            OnSegmentSelectionChanged(tappedIndex);
                            segment.Action();
                            // The wait happens only after a real change, while the call is still
                            // inside the synchronized block.
                            await Task.Delay(200);
                        }
                    }, 200);
                };

                AddView(btnSegment);
                // IndexOfChild finds the button only once it has been added, and because old views
                // were removed, the tags run 0 to n-1 in enumeration order.
                btnSegment.Tag = IndexOfChild(btnSegment);
                
                btnSegment.SetBackgroundColor(BackgroundColor);
                btnSegment.SetTextColor(ForeColor);

                // Each button gets a weight of 100/n, so with 4 segments each gets 25 and they
                // share the width equally.
                var buttonLayoutParams = new LayoutParams(LayoutParams.MatchParent,
                    LayoutParams.MatchParent, 100f/ numberOfSegments);

                // This resource replaces the solid BackgroundColor set above as the button's
                // background.
                btnSegment.SetBackgroundResource(Resource.Drawable.control_background);
                btnSegment.LayoutParameters = buttonLayoutParams;
            }
        }

        private void Initialize()
        {
            this.Orientation = global::Android.Widget.Orientation.Horizontal;
        }

        private void OnSegmentSelectionChanged(int index)
        {
            if (Handle == IntPtr.Zero || _segments == null)
            {
                return;
            }

            var numberOfSegments = _segments.Count();

            // Child i is assumed to be the button built for segment i by InitChildControls.
            for (var i = 0; i <= numberOfSegments - 1; i++)
            {
                var btnSegment = (global::Android.Widget.Button)GetChildAt(i);
                btnSegment.TextAlignment = TextAlignment.Center;

                if(i == index)
                {
                    btnSegment.SetTextColor(Color.White);

                    var indicatorShape = new ShapeDrawable(new RectShape());
                    // The Add mode combines IndicatorColor with the shape's own paint colour.
                    indicatorShape.SetColorFilter(IndicatorColor, PorterDuff.Mode.Add);
                    var backgroundShape = new ShapeDrawable(new RectShape());
                    backgroundShape.SetColorFilter(BackgroundColor, PorterDuff.Mode.Add);

                    // Layer 1, the background, is drawn over layer 0, the indicator, so the
                    // indicator shows only where the background is inset.
                    var layerDrawable = new LayerDrawable
                    (
                        new global::Android.Graphics.Drawables.Drawable[]
                        {
                        indicatorShape,
                        backgroundShape
                        }
                    );

                    layerDrawable.SetLayerInset
                    (
                        index: 0,
                        l: 0,
                        t: 0,
                        r: 0,
                        b: 0
                    );
                    // The 2 pixel bottom inset leaves a 2 pixel band of indicator colour along the
                    // button's bottom edge.
                    layerDrawable.SetLayerInset
                    (
                        index: 1,
                        l: 0,
                        t: 0,
                        r: 0,
                        b: 2
                    );
                    btnSegment.SetBackgroundDrawable(layerDrawable);
                }
                else
                {
                    btnSegment.SetTextColor(ForeColor);
                    // Unselected buttons go back to the same resource background they were built
                    // with.
                    btnSegment.SetBackgroundResource(Resource.Drawable.control_background);
                }

                // Every child gets the same weight of 100/(n-1), about 33.3 for 4 segments, so the
                // buttons stay equal in width to each other.
                btnSegment.LayoutParameters = new LayoutParams(LayoutParams.MatchParent,
                        LayoutParams.MatchParent, 100f / (numberOfSegments - 1));
            }
        }
    }
}
