/*
 * Builds one casino list row whose bindings read from a Casino binding context. A full-size image
 * sits at the back and a red "Delete" panel 100 units wide sits just past the right screen edge. A
 * content panel holds the name, address, a swipe area and a locate button, and an "Undo Deletion"
 * overlay covers the row while the casino is being unfavourited. The UnFavouriteOpen flag shifts
 * both panels 100 units left so the delete panel slides into view. The shift is animated when the
 * flag changes, and every layout pass reapplies it without animation.
 */
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.Model;
using Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.TabPages;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;

namespace Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.Controls
{
    public class ListItemControl : LayoutControl
    {
        /// <summary>
        /// Defaults to false and binds two-way, so a change made by the control can flow back to
        /// its source. Every change runs UnFavouriteOpenChanged to animate the panels.
        /// </summary>
        public static readonly BindableProperty UnFavouriteOpenProperty = BindableProperty.Create<ListItemControl, bool>(control => control.UnFavouriteOpen, false, BindingMode.TwoWay, null, UnFavouriteOpenChanged);

        /// <summary>
        /// Delete panel, whose X position is rewritten by LayoutSwipe on each layout and on each
        /// flag change.
        /// </summary>
        private readonly LayoutControl _unFavouritingPanel;
        /// <summary>
        /// Holds the visible row content, which LayoutSwipe moves together with the delete panel.
        /// </summary>
        private readonly LayoutControl _contentPanel;

        public ListItemControl()
        {
            BackgroundColor = Theme.Current.Black;

            var image = new WatermarkImage
                        {
                            AutomationId = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.CasinosListView.Image",
                            Aspect = Aspect.AspectFill,
                            UseImageOverlay = true
                        };
            image.SetBinding<Casino>(WatermarkImage.SourceProperty, c => c.AbsoluteImageSource);
            Children.Add(image);

            // Added after the image, so it is drawn above it, because later children draw on top.
            _unFavouritingPanel = new LayoutControl
                                  {
                                      BackgroundColor = Theme.Current.Exclamation
                                  };
            Children.Add(_unFavouritingPanel);

            var deleteLabel = new CustomFontLabel
                              {
                                  ClassId = "whiteTextColor, largeFont, futuraMedium",
                                  Text = "Delete",
                                  XAlign = TextAlignment.Center,
                                  YAlign = TextAlignment.Center
                              };
            _unFavouritingPanel.Children.Add(deleteLabel);

            // Both swipe controls bind their swipe to the same FavouriteSwipeCommand, so a swipe
            // on either panel reaches one command. A tap differs: here it runs
            // UnFavouritingCommand, and on the content panel it runs ViewCasinoDetailsCommand.
            var unFavouriteSwipeControl = new SwipeControl();
            unFavouriteSwipeControl.SetBinding<Casino>(SwipeControl.SwipeCommandProperty, c => c.FavouriteSwipeCommand);
            unFavouriteSwipeControl.SetBinding<Casino>(SwipeControl.TapCommandProperty, c => c.UnFavouritingCommand);
            _unFavouritingPanel.Children.Add(unFavouriteSwipeControl);

            _contentPanel = new LayoutControl();
            Children.Add(_contentPanel);

            var nameLabel = new CustomFontLabel
                            {
                                ClassId = "normalTextColor, listViewLargeFont, futuraBold",
                                StyleId = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.CasinosListView.CasinoName",
                                XAlign = TextAlignment.Start,
                                YAlign = TextAlignment.End
                            };
            nameLabel.SetBinding<Casino>(Label.TextProperty, c => c.SecondaryName, BindingMode.OneWay);
            _contentPanel.Children.Add(nameLabel);

            var addressLabel = new CustomFontLabel
                               {
                                   ClassId = "normalTextColor, mediumFont, futuraMedium",
                                   StyleId = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.CasinosListView.AddressLine",
                                   XAlign = TextAlignment.Start,
                                   YAlign = TextAlignment.Start,
                                   VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false),
                                   HorizontalOptions = new LayoutOptions(LayoutAlignment.Start, true)
                               };
            addressLabel.SetBinding<Casino>(Label.TextProperty, c => c.DisplayAddress, BindingMode.OneWay);
            _contentPanel.Children.Add(addressLabel);

            var contentSwipeControl = new SwipeControl();
            contentSwipeControl.SetBinding<Casino>(SwipeControl.SwipeCommandProperty, c => c.FavouriteSwipeCommand);
            contentSwipeControl.SetBinding<Casino>(SwipeControl.TapCommandProperty, c => c.ViewCasinoDetailsCommand);
            _contentPanel.Children.Add(contentSwipeControl);

            var locateButton = new MapLocateButton
                               {
                                   AutomationId = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.CasinosListView.Distance.MilageValue"
                               };
            locateButton.SetBinding<Casino>(MapLocateButton.TextProperty, c => c.ShortDistance);
            locateButton.SetBinding<Casino>(MapLocateButton.CommandProperty, c => c.FocusCasinoCommand);
            _contentPanel.Children.Add(locateButton);

            // Added last, so when UnFavouriting makes it visible it covers the whole row and takes
            // taps, which run UndoDeletionCommand.
            var undoDeletionOverlay = new TappableContentView();
            undoDeletionOverlay.SetBinding<Casino>(IsVisibleProperty, c => c.UnFavouriting);
            undoDeletionOverlay.SetBinding<Casino>(TappableContentView.CommandProperty, c => c.UndoDeletionCommand);
            Children.Add(undoDeletionOverlay);

            var undoDeletionLabel = new CustomFontLabel
                                    {
                                        ClassId = "whiteTextColor, largeFont, futuraMedium",
                                        XAlign = TextAlignment.Center,
                                        YAlign = TextAlignment.Center,
                                        Text = "Undo Deletion",
                                        BackgroundColor = Theme.Current.PageBackgroundColor
                                    };
            undoDeletionOverlay.Content = undoDeletionLabel;

            // Sizes come from fixed MapTabPage values, not from the size the list gives the cell.
            var width = MapTabPage.ListItemWidth;
            var height = MapTabPage.ListItemHeight;

            // The watermark font size is derived from the same fixed item size.
            image.WatermarkFontSize = WatermarkImage.GetWatermarkFontSize(width, height);

            L.Size(image, width, height);
            // This width of 100 must match the 100 offset in LayoutSwipe, or the delete panel
            // would show only partly or leave a gap.
            L.Size(_unFavouritingPanel, 100, height);
            L.Size(deleteLabel, 100, height);
            L.Size(unFavouriteSwipeControl, 100, height);
            L.Size(_contentPanel, width, height);
            L.Left(L.Top(L.Size(nameLabel, width * 0.7, height * 0.7 - 5), 5), 5);
            L.Left(L.Below(L.Size(addressLabel, width * 0.7, height * 0.3 - 5), nameLabel), 5);
            L.Size(contentSwipeControl, width, height);
            L.Bottom(L.Right(locateButton, 5, width), 25, height);
            L.Size(undoDeletionOverlay, width, height);
        }

        public bool UnFavouriteOpen
        {
            get
            {
                return (bool)this.GetValue(UnFavouriteOpenProperty);
            }
            set
            {
                // An unchanged value returns early, so nothing is set or raised.
                if (UnFavouriteOpen == value)
                {
                    return;
                }

                this.SetValue(UnFavouriteOpenProperty, value);
                OnPropertyChanged(nameof(UnFavouriteOpen));
            }
        }

        private static void UnFavouriteOpenChanged(BindableObject bindable, bool oldvalue, bool newvalue)
        {
            var view = (ListItemControl)bindable;

            // LayoutSwipe reads both panels, so it is skipped if the content panel does not exist
            // yet.
            if (view._contentPanel == null)
            {
                return;
            }

            // Passing true animates the slide for a change made by swipe or binding.
            view.LayoutSwipe(true);
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            // The base pass positions children first, then the swipe offset overrides their X.
            // Without this, a relayout would snap an open row back to closed.
            base.LayoutChildren(x, y, width, height);

            LayoutSwipe(false);
        }

        void LayoutSwipe(bool animated)
        {
            // With the flag open and a screen width of 360, the delete panel goes to X 260 and the
            // content to X -100. Closed, they go to X 360, just off screen, and X 0. The current
            // Y, width and height are kept.
            var favouriteOffset = (UnFavouriteOpen ? -100 : 0);
            // The position is measured from the screen width, not the control's width, so it
            // assumes the row spans the screen.
            var unFavouritingRectangle = new Rectangle(Theme.Current.ScreenSize.Width + favouriteOffset, _unFavouritingPanel.Y, _unFavouritingPanel.Width, _unFavouritingPanel.Height);
            var contentRectangle = new Rectangle(favouriteOffset, _contentPanel.Y, _contentPanel.Width, _contentPanel.Height);

            if (animated)
            {
                // LayoutTo runs an animated move and is not awaited, so both panels start
                // animating together.
                _unFavouritingPanel.LayoutTo(unFavouritingRectangle);
                _contentPanel.LayoutTo(contentRectangle);
            }
            else
            {
                // Immediate placement is used inside layout passes, where animating would restart
                // on every pass.
                _unFavouritingPanel.Layout(unFavouritingRectangle);
                _contentPanel.Layout(contentRectangle);
            }
        }
    }
}
