/*
 * Builds one casino card for the map drawer, sized to the drawer's item width and height: an image
 * covering the whole card, a name label above an address label on the left, a swipe layer over the
 * card and a locate button at the bottom right. Every child binds by property name to the card's
 * BindingContext, so the card shows whichever Casino it is given. Swipes are raised again through
 * Swiped with this card as sender, while taps run the bound details command. Dispose releases only
 * the image.
 */
namespace Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.Controls
{
    using System;
    using System.Linq.Expressions;
    using Xamarin.Forms;

    using Rank.Gardevex.Application.Core.Controls;
    using Model;
    using Services;
    using Support;
    using Themes;

    using TabPages;

    public class CasinoDrawerItem : LayoutControl, ICarouselView, IDisposable
    {
        /// <summary>
        /// Kept as a field so Dispose can reach it; the other children are locals.
        /// </summary>
        readonly WatermarkImage image;

        public CasinoDrawerItem()
        {
            var itemWidth  = MapTabPage.DrawerItemWidth;
            var itemheight = MapTabPage.DrawerHeight;

            L.Set(this, new Rectangle(0, 0, itemWidth, itemheight));

            image = new WatermarkImage
            {
                StyleId                 = "Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinderPage.CasinoMapView.CasinoDrawerImage",
                Aspect                  = Aspect.AspectFill,
                WatermarkFontSize       = WatermarkImage.GetWatermarkFontSize(itemWidth, itemheight),
                UseImageOverlay         = true
            };
            image.SetBinding(WatermarkImage.SourceProperty, new Binding(nameof(Casino.AbsoluteImageSource)));
            Children.Add(image);

            var name = new CustomFontLabel {
                LineBreakMode  = LineBreakMode.TailTruncation,
                ClassId        = "whiteTextColor, largeFont, futuraBold",
                XAlign         = TextAlignment.Start, // Left aligned
                YAlign         = TextAlignment.End // Bottom aligned
            };
            name.SetBinding(Label.TextProperty, new Binding(nameof(Casino.SecondaryName), BindingMode.TwoWay));
            Children.Add(name);

            var description = new CustomFontLabel {
                LineBreakMode  = LineBreakMode.TailTruncation,
                ClassId        = "whiteTextColor, mediumFont, futuraMedium",
                XAlign         = TextAlignment.Start, // Left aligned
                YAlign         = TextAlignment.Start // Top aligned
            };
            description.SetBinding(Label.TextProperty, new Binding(nameof(Casino.DisplayAddress), BindingMode.TwoWay));
            Children.Add(description);

            // Added after the image and labels, so it is drawn over them and covers the card; the
            // locate button is added later still, so it sits above this layer.
            var swipeControl = new SwipeControl {
                SwipeCommand = new Command<SwipeCommandArgument>(arg => Swiped?.Invoke(this, arg)),
            };
            swipeControl.SetBinding(SwipeControl.TapCommandProperty, nameof(Casino.ViewCasinoDetailsCommand));
            Children.Add(swipeControl);

            var locate = new MapLocateButton();
            locate.SetBinding(MapLocateButton.TextProperty, nameof(Casino.ShortDistance));
            locate.SetBinding(MapLocateButton.CommandProperty, nameof(Casino.FocusCasinoCommand));
            Children.Add(locate);

            image.Size(itemWidth, itemheight);
            image.WidthRequest   = itemWidth;
            image.HeightRequest  = itemheight;
            image.IsClippedToBounds = true;

            // Name and address split the card's height: with a height of 100, the name gets 55 and
            // the address below it gets 35, leaving 10 spare, and both take 70% of the width.
            name.Size(itemWidth * 0.7, itemheight * 0.6 - 5)
                .Top(0)
                .Left(10);

            description.Size(itemWidth * 0.7, itemheight * 0.4 - 5)
                       .Below(name)
                       .Left(10);

            swipeControl.Size(itemWidth, itemheight);

            locate.Right(5, itemWidth)
                  .Bottom(10, itemheight);
        }

        public event EventHandler<SwipeCommandArgument> Swiped;

        public void Dispose()
        {
            image.Dispose();
        }
    }
}
