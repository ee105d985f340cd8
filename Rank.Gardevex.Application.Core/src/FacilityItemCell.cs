/*
 * Builds a list row for a facility that shows an icon beside a title and a description, all in
 * white. It reads Icon, Title and Description from the cell's BindingContext. The icon sits in the
 * first column of a one-row grid and the two text labels are stacked in the third column. The
 * background comes from the current theme.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core
{
	public class FacilityItemCell : ViewCell
	{
		public FacilityItemCell()
		{
			// The cell is disabled, so rows do not react to selection.
			IsEnabled = false;

			var iconFontLabel = new CustomFontLabel {
				XAlign = TextAlignment.Center,
				YAlign = TextAlignment.Start,
				ClassId = "iconFontFamily, smallIconFont",
				TextColor = Color.White,
			};

			// Bindings resolve against each row's item, so the items must expose properties named
			// Icon, Title and Description.
			iconFontLabel.SetBinding(Label.TextProperty, "Icon");

			var titleTextLabel = new CustomFontLabel {
				XAlign = TextAlignment.Start,
				YAlign = TextAlignment.Start,
				ClassId = "largeFont",
				TextColor = Color.White,
			};

			titleTextLabel.SetBinding(Label.TextProperty, "Title");

			var messageLabel = new CustomFontLabel {
				YAlign = TextAlignment.Start,
				XAlign = TextAlignment.Start,
				ClassId = "mediumFont",
				TextColor = Color.White,
			};


			messageLabel.SetBinding(Label.TextProperty, "Description");

			var separatorLine = new SeparatorLine { StrokeThickness = 2, HeightRequest = 2 };

			// Column 1 is given no child, so its auto width is zero and only the grid's spacing
			// separates the icon from the text.
			var layout = new Grid
			{
				Padding = new Thickness(0, 10),
				VerticalOptions = LayoutOptions.FillAndExpand,
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
				},
				ColumnDefinitions = {
					new ColumnDefinition{ Width = GridLength.Auto },
					new ColumnDefinition{ Width = GridLength.Auto },
					new ColumnDefinition{ Width = GridLength.Auto },
				},
			};
			layout.Children.Add(iconFontLabel, 0, 0);

			var labelLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Orientation = StackOrientation.Vertical,
				Children = { titleTextLabel, messageLabel }
			};

			layout.Children.Add(labelLayout, 2, 0);
			// Theme.Current is read once, when the cell is built, so a later theme change does not
			// recolour existing rows.
			layout.BackgroundColor = Theme.Current.PageBackgroundColor;
			View = layout;

		}
	}
}
