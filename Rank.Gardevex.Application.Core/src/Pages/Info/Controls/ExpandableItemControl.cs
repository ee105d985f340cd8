/*
 * A collapsible list row: tapping the title or the plus/minus icon shows or hides a content view
 * that InfoControlFactory builds from the item and level. The row is two heights: title plus
 * padding when collapsed, or its measured actual height when expanded. On toggle, the row opens or
 * closes itself and then closes its sibling ExpandableItemControls in the parent
 * ListItemContainerControl. It then publishes an InfoControlExpandFinishedMessage through the
 * resolved pub/sub with its height, the height of rows above it and the total height. The
 * constructor creates and positions the labels and separators before Render adds the content.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Info.Controls
{
    public class ExpandableItemControl : LayoutControl, ILayoutListItem
    {
        /// <summary>
        /// Horizontal gap kept beside the icon in the title width, also used as the right padding
        /// of nested rows.
        /// </summary>
        private const double Spacing = 20;
        private readonly IPubSub _pubsub;
        private readonly TappableCustomFontLabel _title;
        private readonly TappableCustomFontLabel _expandIcon;
        private readonly SeparatorLine _contentSeparator;
		/// <summary>
		/// Whether the content is shown; only SetOpened changes it, and only after the content has
		/// been shown or hidden.
		/// </summary>
		private bool _opened;
		private readonly SeparatorLine _separator;

        public View Content
		{
			get { return _content; }
			set
			{
				if (_content == value)
					return;

				_content = value;
				OnPropertyChanged();
			}
		}

		private View _content;

		public int Level
		{
			get
			{
				return _level;
			}
			set
			{
				if (_level == value)
					return;

				// TextColor is derived from Level, so its change is announced along with Level's.
				_level = value;
				OnPropertyChanged("TextColor");
				OnPropertyChanged();
			}
		}

		private int _level;

		public GeneralItem Item
		{
			get
			{
				return _item;
			}
			set
			{
				if (_item == value)
					return;

				_item = value;
				OnPropertyChanged();
			}
		}

		private GeneralItem _item;

		public string TextColor
		{
			get
			{
				// The result is a style class name appended to the labels' ClassId, so top-level
				// rows get white text and nested rows gray.
				return Level == 0 ? "whiteTextColor" : "grayedTextColor";
			}
		}

		public ExpandableItemControl(int level, GeneralItem item)
		{
			// Used by Render to build the content and by ToggleOpened to publish the expand
			// message.
			_pubsub = GardevexApplication.Current.Container.Resolve<IPubSub>();

			IsClippedToBounds = true;

            // Level must be set before the labels are built because their ClassId reads TextColor.
            Level = level;
            Item = item;
            // Top-level rows get 10 on every side; nested rows get no left padding, Spacing (20)
            // on the right and 5 at the bottom.
            Padding = level == 0
                ? new Thickness(10, 10, 10, 10)
                : new Thickness(0, 10, Spacing, 5);

            _title = new TappableCustomFontLabel()
            {
                ClassId = "futuraMedium, pageTitleFont, " + TextColor,
                Command = new Command(ToggleOpened),
                XAlign = TextAlignment.Start,
                YAlign = TextAlignment.Center,
                Animate = false,
            };
            Children.Add(_title);

            // With page width W and icon width w, a top-level title is W - 10 - 10 - w - 20 wide,
            // leaving room for the icon on the right.
            _title
                .Height(L.AutoSize, true)
                .Width(Theme.Current.PageSize.Width - Padding.Left - Padding.Right - L.IconSize.Width - Spacing)
                .Left(Padding.Left)
                .Top(Padding.Top);

            // Once the title is measured, the row recomputes its collapsed height, centers the
            // icon on the title, pins the bottom separator to the new height and lays out again.
            _title.Loaded += (s, e) =>
            {
                SetHeightCollapsed();
                _expandIcon.CenterY(_title);
                _separator.Bottom(0, this.Rect().Height);
                Layout(this.Rect());
            };

            _expandIcon = new TappableCustomFontLabel
            {
                Text = FontIcon.Plus,
                ClassId = "iconFontFamily, iconFont, " + TextColor,
                Command = new Command(ToggleOpened),
                Animate = false,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center,
            };
            Children.Add(_expandIcon);
            _expandIcon.Size(L.IconSize)
					   .Right(Padding.Right);

            _contentSeparator = new SeparatorLine()
            {
                Stroke = Theme.Current.SeparatorLineColor,
                StrokeThickness = Theme.Current.InfoSeparatorThickness
            };
            // Not added to Children here; Render adds it only when the content is not a nested
            // container.
            _contentSeparator
                .Height(2)
                .FillX()
                .Left(Padding.Left);
            _contentSeparator.IsVisible = false;

			_separator = new SeparatorLine()
			{
				Stroke = Theme.Current.SeparatorLineColor,
				StrokeThickness = Theme.Current.InfoSeparatorThickness
			};
            Children.Add(_separator);
            _separator
                .Height(2)
                .FillX()
                .Left(Padding.Left);

            DoLayout();

            AddGestureRecognizer();

			Render();
		}

		private void Render()
		{
			_title.Text = Item.Title;
			Content = InfoControlFactory.Instance.GetInfoContentControl(_pubsub, Item,this, Level);
			Children.Add(Content);
			Content
				.Width(Theme.Current.PageSize.Width - Padding.Left - Padding.Right)
				.CenterX(this)
				.Below(_separator, 0);
			Content.IsVisible = false;

		    // A nested ListItemContainerControl has rows of its own, so it gets no extra
		    // separator.
		    if (!(Content is ListItemContainerControl))
		    {
		        Children.Add(_contentSeparator);
                _contentSeparator.BelowPrev(10);
		    }

            SetHeightCollapsed();
			Layout(this.Rect());
		}

		private void AddGestureRecognizer()
		{
		}
	    
        public async void ToggleOpened()
        {
            await SetOpened(!_opened);
            // The parent must be a ListItemContainerControl.
            var parent = ParentView as ListItemContainerControl;
            // SetOpened contains no await, so each sibling closes synchronously here, and the
            // height sums below already see the siblings collapsed.
            parent.Children.OfType<ExpandableItemControl>()
                .ForEach(async e =>
                {
                    if (e != this)
                        await e.SetOpened(false);
                });

            // Example: if the children are 50, 200 and 50 high and this row is at index 1,
            // heightAbove is 50 and totalHeight is 300.
            var index = parent.Children.IndexOf(this);
            var height = this.Rect().Height;
            var heightAbove = 0d;
            var totalHeight = 0d;
            for (var i = 0; i < parent.Children.Count; i++)
            {
                var child = parent.Children[i];
                if (index > i)
                    heightAbove += child.Rect().Height;
                totalHeight += child.Rect().Height;
            }

            // _opened already holds the new state here.
            var expandFinished = new InfoControlExpandFinishedMessage(height, heightAbove, totalHeight, _opened);
            _pubsub.Publish(expandFinished);
        }

	    /// <summary>
	    /// Content changes only on a real transition; a repeated call with the current state only
	    /// resets the icon text.
	    /// </summary>
	    public async Task SetOpened(bool shouldBeOpened)
        {
            if (Content != null)
            {
                if (_opened && !shouldBeOpened)
                {
                    Content.IsVisible = false;
                    _contentSeparator.IsVisible = false;
                    this.SetHeightCollapsed();
                }
                if (!_opened && shouldBeOpened)
                {
                    // A video is loaded each time the row opens.
                    if (Content is VideoItemControl)
                    {
                        var video = Content as VideoItemControl;
                        video.LoadVideo();
                    }

                    // The content fades in and scales up from 0 over 250 ms. The content separator
                    // appears only after the scale finishes, and is marshalled to the main thread
                    // because the continuation may run elsewhere.
                    Content.Opacity = 0;
                    Content.FadeTo(1, 250);
                    Content.Scale = 0;
                    Content.ScaleTo(1, 250).ContinueWith(t => Device.BeginInvokeOnMainThread(() => _contentSeparator.IsVisible = true));
                    Content
                       .Width(Theme.Current.PageSize.Width - Padding.Left - Padding.Right)
                       .CenterX(this)
                       .Below(_separator, 0);
                    Content.IsVisible = true;

                    if (!(Content is ListItemContainerControl))
                    {
                        _contentSeparator.BelowPrev(10);
                    }
                    
                    // Uses the measured height, which now includes the visible content.
                    this.SetHeightExpanded();
                }
            }

            _expandIcon.Text = shouldBeOpened ? FontIcon.Minus : FontIcon.Plus;
            _opened = shouldBeOpened;
        }

        private void SetHeightCollapsed()
        {
            // Example: a 30-high title gives 50 at level 0 (30+10+10) and 45 when nested
            // (30+10+5).
            var titleHeight = _title.Rect().Height;
            this.Height(titleHeight + Padding.Top + Padding.Bottom);
        }

        private void SetHeightExpanded()
        {
            this.Height(this.ActualHeight());
        }

        /// <summary>
        /// When open, restacks the content, recurses into nested layout items, then remeasures;
        /// when closed, returns to the collapsed height.
        /// </summary>
        public void CalculateLayout()
        {
            if (_opened)
            {
                Content.BelowPrev();
                var layoutItem = Content as ILayoutListItem;
                if (layoutItem != null)
                {
                    layoutItem.CalculateLayout();
                }
                SetHeightExpanded();
            }
            else
            {
                SetHeightCollapsed();
            }
            this.LayoutTo(this.Rect());
        }

        /// <summary>
        /// Reloads a direct video, or passes the reload down into a nested container.
        /// </summary>
        public void ReloadVideos()
        {
            if (Content is VideoItemControl)
            {
                var video = Content as VideoItemControl;
                video.LoadVideo();
            }

            if (Content is ListItemContainerControl)
            {
                var child = Content as ListItemContainerControl;
                child.ReloadVideos();
            }
        }
    }
}
