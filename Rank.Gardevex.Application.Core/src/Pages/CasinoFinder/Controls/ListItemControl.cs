/*
 * Builds one casino list row bound to a Casino: a full-size image, a 100-wide delete strip, a
 * content panel with name, address, distance button and a swipe surface, and an undo overlay. The
 * swipe and tap surfaces pass gestures on to the casino's commands. UnFavouriteOpen drives
 * LayoutSwipe, which slides the content left by 100 and brings the delete strip in from the
 * screen's right edge. A property change animates the move, while each layout pass reapplies it at
 * once.
 */
using System.Linq.Expressions;

using Xamarin.Forms;

using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.TabPages;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;

namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls
{
	public class ListItemControl : LayoutControl
	{
		/// <summary>
		/// Holds the delete label and its swiper; only LayoutSwipe sets its x position, and it does
		/// so relative to the screen width.
		/// </summary>
		readonly LayoutControl _unFavouritingPanel;
		readonly LayoutControl _contentPanel;

		/// <summary>
		/// Two-way by default, so a value set on the control flows back to a bound source; each
		/// change runs UnFavouriteOpenChanged.
		/// </summary>
		public readonly static BindableProperty UnFavouriteOpenProperty =
			BindableProperty.Create<ListItemControl, bool>(control => control.UnFavouriteOpen, false, 
				BindingMode.TwoWay, null, UnFavouriteOpenChanged);

		static void UnFavouriteOpenChanged(BindableObject bindable, bool oldvalue, bool newvalue)
		{
			var control = (ListItemControl) bindable;

			// Skips the slide if the value changes before the constructor has created the panels,
			// since LayoutSwipe reads both of them.
			if (control._contentPanel == null)
			{
				return;
			}

			control.LayoutSwipe(true);
		}

		public bool UnFavouriteOpen
		{
			get { return (bool) GetValue(UnFavouriteOpenProperty); }
			set
			{
				// Setting the same value again does nothing, so neither the slide nor the
				// notification runs.
				if (UnFavouriteOpen == value)
				{
					return;
				}

				SetValue(UnFavouriteOpenProperty, value);

				OnPropertyChanged("UnFavouriteOpen");
			}
		}

		public ListItemControl()
		{
			BackgroundColor = Theme.Current.Black;

			var image = new WatermarkImage
				{
					AutomationId = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.CasinosListView.Image",
					Aspect = Aspect.AspectFill,
					UseImageOverlay = true
				};

			// These expression bindings resolve against the row's BindingContext, which they
			// expect to be a Casino.
			image.SetBinding(WatermarkImage.SourceProperty, (Casino m) => m.AbsoluteImageSource);

			Children.Add(image);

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

			// Swiping the delete strip raises the same swipe command as the content panel, and
			// tapping it runs the unfavouriting command.
			var deleteSwiper = new SwipeControl().Self(s =>
				{
					s.SetBinding(SwipeControl.SwipeCommandProperty, (Casino m) => m.FavouriteSwipeCommand);
					s.SetBinding(SwipeControl.TapCommandProperty, (Casino m) => m.UnFavouritingCommand);
				});

			_unFavouritingPanel.Children.Add(deleteSwiper);

			_contentPanel = new LayoutControl();
			Children.Add(_contentPanel);

			var nameText = new CustomFontLabel
				{
					ClassId = "normalTextColor, listViewLargeFont, futuraBold",
					StyleId = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.CasinosListView.CasinoName",
					XAlign = TextAlignment.Start,
					YAlign = TextAlignment.End
				};

			nameText.SetBinding(Label.TextProperty, (Casino m) => m.SecondaryName, BindingMode.OneWay);

			_contentPanel.Children.Add(nameText);

			var addressText = new CustomFontLabel
				{
					ClassId = "normalTextColor, mediumFont, futuraMedium",
					StyleId = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.CasinosListView.AddressLine",
					XAlign = TextAlignment.Start,
					YAlign = TextAlignment.Start,
					VerticalOptions = new LayoutOptions(LayoutAlignment.Start,false),
					HorizontalOptions = new LayoutOptions(LayoutAlignment.Start,true)
				};

			addressText.SetBinding(Label.TextProperty, (Casino m) => m.DisplayAddress, BindingMode.OneWay);

			_contentPanel.Children.Add(addressText);

			// Covers the whole content panel; a tap opens the casino's details and a swipe uses
			// the shared favourite swipe command.
			var contentSwiper = new SwipeControl().Self(s =>
				{
					s.SetBinding(SwipeControl.SwipeCommandProperty, (Casino m) => m.FavouriteSwipeCommand);
					s.SetBinding(SwipeControl.TapCommandProperty, (Casino m) => m.ViewCasinoDetailsCommand);
				});

			_contentPanel.Children.Add(contentSwiper);

			var distanceText = new MapLocateButton
				{
					AutomationId = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.CasinosListView.Distance.MilageValue",
				};

			distanceText.SetBinding(MapLocateButton.TextProperty, (Casino m) => m.ShortDistance, BindingMode.OneWay);
			distanceText.SetBinding(MapLocateButton.CommandProperty, (Casino m) => m.FocusCasinoCommand);

			_contentPanel.Children.Add(distanceText);

			var tappable = new TappableContentView();

			// The undo overlay shows only while the casino is being unfavourited; it spans the
			// whole row, and a tap runs the undo command.
			tappable.SetBinding(VisualElement.IsVisibleProperty, (Casino m) => m.UnFavouriting);
			tappable.SetBinding(TappableContentView.CommandProperty, (Casino m) => m.UndoDeletionCommand);

			Children.Add(tappable);

			var undoLabel = new CustomFontLabel
				{
					ClassId = "whiteTextColor, largeFont, futuraMedium",
					XAlign = TextAlignment.Center,
					YAlign = TextAlignment.Center,
					Text = "Undo Deletion",
					BackgroundColor = Theme.Current.PageBackgroundColor
				};

			tappable.Content = undoLabel;

			var itemWidth = MapTabPage.ListItemWidth;
			var itemHeight = MapTabPage.ListItemHeight;

			image.WatermarkFontSize = WatermarkImage.GetWatermarkFontSize(itemWidth,itemHeight);

			image.Size(itemWidth, itemHeight);

			// The strip's width of 100 matches the 100 offset that LayoutSwipe applies.
			_unFavouritingPanel.Size(100, itemHeight);

			deleteLabel.Size(100, itemHeight);

			deleteSwiper.Size(100, itemHeight);

			_contentPanel.Size(itemWidth, itemHeight);

			// For a 320 by 100 item, the name is 224 by 65 at (5, 5), and the address is 224 by 25
			// directly below it.
			nameText.Size(itemWidth * 0.7, itemHeight * 0.7 - 5).Top(5).Left(5);

			addressText.Size(itemWidth * 0.7, itemHeight * 0.3 - 5).Below(nameText, 0).Left(5);

			contentSwiper.Size(itemWidth, itemHeight);

			distanceText.Right(5, itemWidth).Bottom(25, itemHeight);

			tappable.Size(itemWidth, itemHeight);
		}

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			base.LayoutChildren(x, y, width, height);

			// Reapplies the swipe offsets without animation after the base layout, so the open or
			// closed position holds across layout passes.
			LayoutSwipe(false);
		}

		void LayoutSwipe(bool animated)
		{
			// When open, both panels shift left by the strip's width. On a 375-wide screen the
			// strip moves to x 275 and the content to x -100; when closed they sit at 375 and 0.
			var adjustment = UnFavouriteOpen ? -100 : 0;

			//put the unfavouriting panel off to the right
			var unfavouritingPanelRectangle = new Rectangle(Theme.Current.ScreenSize.Width + adjustment,
			                                        _unFavouritingPanel.Y,
			                                        _unFavouritingPanel.Width,
			                                        _unFavouritingPanel.Height);

			var contentPanelRectangle = new Rectangle(adjustment,
			                                          _contentPanel.Y,
			                                          _contentPanel.Width,
			                                          _contentPanel.Height);

			// Both 250 ms animations start without being awaited, so they run together.
			if (animated)
			{
				_unFavouritingPanel.LayoutTo(unfavouritingPanelRectangle, 250);

				_contentPanel.LayoutTo(contentPanelRectangle, 250);
			}
			else
			{
				// Places the panels at once; this is the path LayoutChildren takes.
				_unFavouritingPanel.Layout(unfavouritingPanelRectangle);

				_contentPanel.Layout(contentPanelRectangle);
			}
		}
	}
}
