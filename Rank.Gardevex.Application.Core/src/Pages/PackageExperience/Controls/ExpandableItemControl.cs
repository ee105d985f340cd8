/*
 * A collapsible row in a list of info items. Tapping the title or the plus/minus icon shows or
 * hides a content view beneath a separator; the factory builds that view from the item and its
 * level. The row sets its own height: collapsed is the title height plus vertical padding, and
 * expanded comes from ActualHeight(). After each toggle it measures its sibling rows in the parent
 * ListItemContainerControl and publishes an InfoControlExpandFinishedMessage through the resolved
 * IPubSub. The constructor places the title and separators before Render runs, because the content
 * is placed below _separator.
 */
using System;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Rank.Gardevex.Application.Core.Support;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Services;
using Unity;
using System.Collections.Generic;

namespace Rank.Gardevex.Application.Core.Pages.PackageExperience.Controls
{
    public class ExpandableItemControl : LayoutControl, ILayoutListItem
    {
        /// <summary>
        /// Serves as the right padding of nested rows and is also subtracted from the title width.
        /// </summary>
        private const double Spacing = 20;
        private IPubSub _pubsub;

        private readonly TappableCustomFontLabel _title;
        private readonly TappableCustomFontLabel _expandIcon;
        private readonly SeparatorLine _contentSeparator;
        /// <summary>
        /// Holds the state before a toggle; SetOpened compares it with the requested state and only
        /// then overwrites it.
        /// </summary>
        private bool _opened;
        private readonly SeparatorLine _separator;

        public ExpandableItemControl(int level, GeneralItem item)
        {
            _pubsub = GardevexApplication.Current.Container.Resolve<IPubSub>();

            IsClippedToBounds = true;
            Level = level;
            Item = item;
            // Top-level rows get 10 on every side. Nested rows drop the left inset and use Spacing
            // on the right, so level 1 gives (0, 10, 20, 5).
            Padding = level == 0 ? new Thickness(10, 10,10,10) : new Thickness(0, 10, Spacing, 5);


            // Level is already set, so the appended TextColor resolves to "whiteTextColor" for
            // level 0 and "grayedTextColor" otherwise.
            _title = new TappableCustomFontLabel
            {
                ClassId = "futuraMedium, pageTitleFont, " + TextColor,
                Command = new Command(ToggleOpened),
                XAlign = TextAlignment.Start,
                YAlign = TextAlignment.Center,
                Animate = false
            };

            Children.Add(_title);

            // The title takes the page width minus horizontal padding, the icon width and Spacing,
            // leaving room for the icon on the right. At level 0 that is the page width minus 20,
            // minus the icon width, minus 20.
            L.Top(
                L.Left(
                    L.Width(
                        L.Height(_title),
                        Theme.Current.PageSize.Width - this.Padding.Left - this.Padding.Right -
                        L.IconSize.Width - Spacing
                        ), this.Padding.Left
                    ), this.Padding.Top
             );

            // The title's real height is only known once it loads, so the collapsed height is
            // recomputed here. The handler reads _expandIcon and _separator when it fires, so it
            // can use them even though they are assigned further down.
            _title.Loaded += (s, e) =>
            {
                SetHeightCollapsed();

                L.CenterY(_expandIcon, _title);
                L.Bottom(_separator, 0, L.Rect(this).Height);

                Layout(L.Rect(this));
            };

            _expandIcon = new TappableCustomFontLabel()
            {
                Text = FontIcon.Plus,
                ClassId = "iconFontFamily, iconFont, ",
                TextColor = Color.Aqua,
                Command = new Command(ToggleOpened),
                Animate = false,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };
            
            Children.Add(_expandIcon);

            // The icon is pinned to the right edge, inside the right padding.
            L.Right(L.Size(_expandIcon, L.IconSize), this.Padding.Right);

            _contentSeparator = new SeparatorLine()
            {
                Stroke = Theme.Current.SeparatorLineColor,
                StrokeThickness = .5
            };


            // The content separator is sized here but not yet added as a child; Render adds it
            // only for content that is not a nested container, and it starts hidden.
            L.Left(L.FillX(L.Height(_contentSeparator, .5)), this.Padding.Left);
            _contentSeparator.IsVisible = false;

            _separator = new SeparatorLine()
            {
                Stroke = Color.Aqua,
                StrokeThickness = .5
            };

            Children.Add(_separator);
            L.Left(L.FillX(L.Height(_separator, .5)), this.Padding.Left);

            DoLayout();
            AddGestureRecognizer();
            Render();
        }

        private void Render()
        {
            _title.Text = Item.Title;

            Content = InfoControlFactory.Instance.GetInfoContentControl(_pubsub, Item, this, Level);
            Children.Add(Content);

            // The content is centered at full width minus horizontal padding, sits below
            // _separator, and gets 10 of right padding.
            L.AddPadding(L.Below(L.CenterX(L.Width(Content, Theme.Current.PageSize.Width - this.Padding.Left - this.Padding.Right), this), _separator), new Thickness(0, 0, 10, 0));

            // Rows start collapsed, so the content stays hidden until SetOpened(true).
            Content.IsVisible = false;

            // Nested list containers get no separator of their own below them.
            if (!(Content is ListItemContainerControl))
            {
                Children.Add(_contentSeparator);
                L.BelowPrev(_contentSeparator, 10);
            }

            SetHeightCollapsed();
            Layout(L.Rect(this));
        }

        private void AddGestureRecognizer()
        {
        }

        /// <summary>
        /// SetOpened is awaited first, so the rect measured below already has the new collapsed or
        /// expanded height.
        /// </summary>
        public async void ToggleOpened()
        {

            await SetOpened(!_opened);

            //Pass message here
            var container = ParentView as ListItemContainerControl;
            var indexOfCurrentItem = container.Children.IndexOf(this);
            var rect = L.Rect(this);
            var expandingHeight = rect.Height;
            double heightAbove = 0;
            double totalHeight = 0;
            
            // heightAbove sums the rows ahead of this one. totalHeight sums every row, including this one.
            foreach (var view in container.Children)
            {
                // Rows with a lower index count as above. For heights 50, 80 and 60 with this row
                // at index 1, heightAbove is 50 and totalHeight is 190.
                if (indexOfCurrentItem > container.Children.IndexOf(view))
                {
                    heightAbove += L.Rect(view).Height;
                }
                totalHeight += L.Rect(view).Height;
            }
            // Carries this row's new height, the height above it, the total height and the new
            // open state.
            _pubsub.Publish(new InfoControlExpandFinishedMessage(expandingHeight, heightAbove, totalHeight, _opened));
        }

        /// <summary>
        /// Only real transitions change the content; asking for the current state just rewrites the
        /// icon. With no Content, only the icon and the flag change.
        /// </summary>
        public async Task SetOpened(bool shouldBeOpened)
        {
            if (Content != null)
            {
                if (_opened && !shouldBeOpened)
                {
                    Content.IsVisible = false;
                    _contentSeparator.IsVisible = false;
                    SetHeightCollapsed();
                }

                if (!_opened && shouldBeOpened)
                {
                    // A video loads only when its row opens.
                    if (Content is VideoItemControl)
                    {
                        var vidContent = Content as VideoItemControl;
                        vidContent.LoadVideo();
                    }
                    // The fade and scale run over 250 ms without being awaited, so the height is
                    // set before they finish.
                    Content.Opacity = 0;
                    Content.FadeTo(1, 250);

                    Content.Scale = 0;
                    Content.ScaleTo(1, 250).ContinueWith(t =>
                    {
                        // The continuation may run off the UI thread, so the separator is shown
                        // through the main thread once scaling completes.
                        Device.BeginInvokeOnMainThread(() => _contentSeparator.IsVisible = true);
                    });
                    // The content is placed again on every opening so that it follows the current
                    // position of _separator.
                    L.AddPadding(L.Below(L.CenterX(L.Width(Content, Theme.Current.PageSize.Width - this.Padding.Left - this.Padding.Right), this), _separator), new Thickness(0, 0, 10, 0));
                    Content.IsVisible = true;

                    if (!(Content is ListItemContainerControl))
                    {
                        // The separator goes 10 below the previous child, which is the content
                        // placed just above.
                        L.BelowPrev(_contentSeparator, 10);
                    }
                    SetHeightExpanded();
                }
            }

            // The icon and the flag are updated even when there is no Content.
            _expandIcon.Text = shouldBeOpened ? FontIcon.Minus : FontIcon.Plus;
            _opened = shouldBeOpened;
        }

        private void SetHeightCollapsed()
        {
            var titleHeight = L.Rect(_title).Height;
            // A title 30 high gives 30+10+10 = 50 at level 0 and 30+10+5 = 45 at deeper levels.
            L.Height(this, titleHeight + Padding.Top + Padding.Bottom);
        }

        private void SetHeightExpanded()
        {
            L.Height(this, ActualHeight());
        }

        // List item stuff
        private View _content;
        /// <summary>
        /// Holds the view built in Render; the list layout and video reloading go through it.
        /// </summary>
        public View Content
        {
            get { return _content; }
            set
            {
                if (_content == value)
                {
                    return;
                }

                _content = value;
                OnPropertyChanged();
            }
        }

        private int _level;
        public int Level
        {
            get { return _level; }
            set
            {
                if (_level == value)
                {
                    return;
                }

                _level = value;
                // TextColor is derived from Level, so it is announced as changed too.
                OnPropertyChanged("TextColor");
                OnPropertyChanged();
            }
        }

        private GeneralItem _item;
        public GeneralItem Item
        {
            get { return _item; }
            set
            {
                if (_item == value)
                {
                    return;
                }

                _item = value;
                OnPropertyChanged();
            }
        }

        public string TextColor
        {
            get { return Level == 0 ? "whiteTextColor" : "grayedTextColor"; }
        }

        /// <summary>
        /// Nested list items are laid out first so that their heights settle before this row takes
        /// its expanded height. The row then animates to its new rect over 250 ms.
        /// </summary>
        public void CalculateLayout()
        {
            if (_opened)
            {
                L.BelowPrev(Content);
                var layoutListItem = Content as ILayoutListItem;

                if (layoutListItem != null)
                {
                    layoutListItem.CalculateLayout();
                }

                SetHeightExpanded();
            }
            else
            {
                SetHeightCollapsed();
            }

            this.LayoutTo(L.Rect(this), 250);
        }

        /// <summary>
        /// Reloads a direct video, or passes the reload on to a nested container, which handles its
        /// own children.
        /// </summary>
        public void ReloadVideos()
        {
            if (Content is VideoItemControl)
            {
                var vidContent = Content as VideoItemControl;
                vidContent.LoadVideo();
            }
            if (Content is ListItemContainerControl)
            {
                var containerContent = Content as ListItemContainerControl;
                containerContent.ReloadVideos();
            }
        }
    }
}
