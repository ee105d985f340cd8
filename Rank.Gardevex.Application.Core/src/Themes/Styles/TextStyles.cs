/*
 * Defines the named text styles as Style objects, each pairing a name with an action that
 * configures a StyleBuilder. The styles fall into three groups: label text colors, font sizes and
 * font families. Theme.Current is read inside each action when it runs, not when the array is
 * built, so a theme change is picked up the next time a style is applied. Color styles add label
 * actions, while size and family styles write to the builder's single FontBuilder, so one builder
 * can combine a color, a size and a family.
 */
using System.Collections.Generic;

namespace Rank.Gardevex.Application.Core.Themes.Styles
{
    public class TextStyles : IStyleProvider
    {
        public IEnumerable<Style> Styles
        {
            get
            {
                // A new array and new Style objects are created on every read of Styles.
                return new[]
                {
                    new Style("normalTextColor", builder =>
                            {
                                // A color style affects only a Label, because StyleBuilder runs
                                // label actions just when the view is a Label. Applying two color
                                // styles runs both actions in order, so the last color wins.
                                builder.SetLabelColor(Theme.Current.White);
                            }),
                    new Style("exclamationTextColor", builder =>
                            {
                                builder.SetLabelColor(Theme.Current.Exclamation);
                            }),
                    new Style("darkTextColor", builder =>
                            {
                                builder.SetLabelColor(Theme.Current.Black);
                            }),
                    new Style("grayedTextColor", builder =>
                            {
                                builder.SetLabelColor(Theme.Current.Gray);
                            }),
                    new Style("lightGrayedTextColor", builder =>
                            {
                                builder.SetLabelColor(Theme.Current.LightGray);
                            }),
                    new Style("whiteTextColor", builder =>
                            {
                                // Gives the same color as normalTextColor, since both read
                                // Theme.Current.White.
                                builder.SetLabelColor(Theme.Current.White);
                            }),
                    new Style("yellowTextColor", builder =>
                            {
                                builder.SetLabelColor(Theme.Current.Yellow);
                            }),
                    new Style("highlightedTextColor", builder =>
                            {
                                // highlightedTextColor uses the theme's Primary color rather than
                                // a named color.
                                builder.SetLabelColor(Theme.Current.Primary);
                            }),
                    new Style("greenTextColor", builder =>
                            {
                                builder.SetLabelColor(Theme.Current.Green);
                            }),
                    new Style("watermarkTextColor", builder =>
                            {
                                // The two watermark styles differ: this one uses WatermarkOpacity,
                                // and the next one uses Watermark.
                                builder.SetLabelColor(Theme.Current.WatermarkOpacity);
                            }),
                    new Style("watermarkOverlayedTextColor", builder =>
                            {
                                builder.SetLabelColor(Theme.Current.Watermark);
                            }),
                    new Style("extraSmallFont", builder =>
                            {

                                // Size styles set FontBuilder.Size, so when two size styles are
                                // applied to one builder, the later one replaces the earlier.
                                builder.SetFontSize(Theme.Current.ExtraSmallFontSize);
                            }),
                    new Style("smallFont", builder =>
                            {
                                // Sets the same size that FontBuilder.Build falls back to when
                                // Size is 0.
                                builder.SetFontSize(Theme.Current.SmallFontSize);
                            }),
                    new Style("navigationButtonFont", builder =>
                            {
                                builder.SetFontSize(Theme.Current.NavigationButtonFontSize);
                            }),
                    new Style("mediumFont", builder =>
                            {
                                builder.SetFontSize(Theme.Current.MediumFontSize);
                            }),
                    new Style("largeFont", builder =>
                            {
                                builder.SetFontSize(Theme.Current.LargeFontSize);
                            }),
                    new Style("hugeFont", builder =>
                            {
                                builder.SetFontSize(Theme.Current.HugeFontSize);
                            }),
                    new Style("tabFont", builder =>
                            {
                                builder.SetFontSize(Theme.Current.TabFontSize);
                            }),
                    new Style("extraLargeFont", builder =>
                            {
                                builder.SetFontSize(Theme.Current.ExtraLargeFontSize);
                            }),
                    new Style("pageTitleFont", builder =>
                            {
                                builder.SetFontSize(Theme.Current.PageTitleFontSize);
                            }),
                    new Style("xxlFont", builder =>
                            {
                                // Size values are ints from the theme; FontBuilder.Build passes
                                // them through ToFontSize only when a custom family is set, and
                                // uses them unchanged for the system font.
                                builder.SetFontSize(Theme.Current.XXLFontSize);
                            }),
                    new Style("smallIconFont", builder =>
                            {
                                builder.SetFontSize(Theme.Current.SmallIconFontSize);
                            }),
                    new Style("iconFont", builder =>
                            {
                                // Icon size styles set only the size; the family has to come from
                                // a separate family style such as iconFontFamily.
                                builder.SetFontSize(Theme.Current.IconFontSize);
                            }),
                    new Style("mediumIconFont", builder =>
                            {
                                builder.SetFontSize(Theme.Current.MediumIconFontSize);
                            }),
                    new Style("bigIconFont", builder =>
                            {
                                builder.SetFontSize(Theme.Current.BigIconFontSize);
                            }),
                    new Style("hugeIconFont", builder =>
                            {
                                builder.SetFontSize(Theme.Current.HugeIconFontSize);
                            }),
                    new Style("facilitiesIconFont", builder =>
                            {
                                // facilitiesIconFont uses DetailsLargeFontSize, so it matches
                                // detailsLargeFont rather than any of the icon sizes above.
                                builder.SetFontSize(Theme.Current.DetailsLargeFontSize);
                            }),
                    new Style("detailsLargeFont", builder =>
                            {
                                builder.SetFontSize(Theme.Current.DetailsLargeFontSize);
                            }),
                    new Style("listViewLargeFont", builder =>
                            {
                                builder.SetFontSize(Theme.Current.ListViewLargeFontSize);
                            }),
					  new Style("detailsSmallFont", builder =>
                            {
                                builder.SetFontSize(Theme.Current.DetailsSmallFontSize);
                            }),
					  new Style("detailsDistanceFont", builder =>
                            {
                                // detailsDistanceFont reads its own theme size, separate from the
                                // other details sizes.
                                builder.SetFontSize(Theme.Current.DetailsDistanceFontSize);
                            }),
                    new Style("futuraBold", builder =>
                            {
                                // Family styles set FontBuilder.FontFamily. A CustomFontLabel then
                                // receives this family directly, while on platforms other than iOS
                                // a plain Label gets no Font from it.
                                builder.SetFontFamily(Theme.Current.FuturaBold);
                            }),
                    new Style("futuraLight", builder =>
                            {
                                builder.SetFontFamily(Theme.Current.FuturaLight);
                            }),
                    new Style("futuraMedium", builder =>
                            {
                                builder.SetFontFamily(Theme.Current.FuturaMedium);
                            }),
                    new Style("futuraThin", builder =>
                            {
                                builder.SetFontFamily(Theme.Current.FuturaThin);
                            }),
                    new Style("HelventicaNeueBold", builder =>
                            {
                                builder.SetFontFamily(Theme.Current.HelventicaNeueBold);
                            }),
                    new Style("iconFontFamily", builder =>
                            {
                                // The theme resolves the family's font files; this style only
                                // passes the FontFamily object along.
                                builder.SetFontFamily(Theme.Current.IconFontFamily);
                            }),
                };
            }
        }
    }
}
