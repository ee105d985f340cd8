/*
 * Builds the main-menu carousel cells: a text cell showing a menu item's title and an image cell
 * showing its picture. Each is bound to a MenuItem and covered by a swipe control that turns
 * gestures into events. DoTranslate moves a cell's content sideways, dividing the incoming shift
 * by screen density, and the text moves half as far as the image for the same shift. The two
 * carousel classes host these cells with fixed, non-looping settings.
 */
using System;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.MainMenu.Model;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;
using MenuItem = Rank.Gardevex.Application.Core.Pages.MainMenu.Model.MenuItem;

namespace Rank.Gardevex.Application.Core.Pages.MainMenu.Controls
{
    /// <summary>
    /// Text cell sized from MainMenuPage; its label binds to the Title of the MenuItem set as
    /// binding context.
    /// </summary>
    public class MenuTextItem : LayoutControl, ICarouselView, IScrollableCarouselView, IDisposable
    {
        public event EventHandler<SwipeCommandArgument> Swiped;
        public event EventHandler<ShiftCommandArgument> Translated;
        private readonly CustomFontLabel _text;

        public MenuTextItem()
        {
            var width = MainMenuPage.MenuTextItemWidth;
            var height = MainMenuPage.MenuTextItemHeight;

            // Font size is 90 percent of the cell height, truncated to int; for example, a height
            // of 50 gives 45. NoWrap keeps the title on one line.
            _text = new CustomFontLabel
                {
                    LineBreakMode = Xamarin.Forms.LineBreakMode.NoWrap,
                    ClassId = "whiteTextColor, futuraMedium",
                    FontSize = (int) (height*.9),
                    XAlign = TextAlignment.Center,
                    YAlign = TextAlignment.End
                };
            _text.SetBinding<MenuItem>(Label.TextProperty, mi => mi.Title);

            // Added after the label so it lies on top and receives the touches. Swipes are
            // re-raised as Swiped with this cell as sender.
            var sw = new SwipeControl
                {
                    SwipeCommand = new Command<SwipeCommandArgument>(arg =>
                        {
                            var handler = Swiped;
                            if (handler != null) Swiped(this, arg);
                        })
                };
            this.Size(width, height);
            _text.Size(width, height);
            sw.Size(width, height);
            Children.Add(_text);
            Children.Add(sw);
        }


        public void Dispose()
        {
            
        }

        /// <summary>
        /// The shift is divided by screen density and then by 2; for example, shift 300 at density
        /// 2 gives 75. Any non-zero timing animates to that offset over that many milliseconds.
        /// </summary>
        public void DoTranslate(double shift, uint timing)
        {
            var density = GardevexApplication.Current.PlatformSpecificProvider.ScreenDensity;
            const double shiftMultiplier = 2;//the text must be translated with x2 times greater than the carousel itself, because it's smaller
            
            var actualTranslation = shift / density / shiftMultiplier;

            if (timing == 0)
            {//means immediately
                _text.TranslationX = actualTranslation;
            }
            else
            {
                // The continuation runs off the UI thread, so the animation is marshalled back
                // onto the main thread after the 10 ms delay.
                Task.Delay(10).ContinueWith(t => Device.BeginInvokeOnMainThread(() => _text.TranslateTo(actualTranslation, 0, timing)));
            }
        }
    }



    /// <summary>
    /// Image cell. Besides forwarding swipes, it raises the swipe control's shifts as Translated
    /// and binds the tap command to MenuItem.Command.
    /// </summary>
    public class MenuImageItem : LayoutControl, ICarouselView, IScrollableCarouselView, IDisposable
    {
        public event EventHandler<SwipeCommandArgument> Swiped;

        private readonly FileImageControl _image;
        private readonly SwipeControl _swipeControl;

        public MenuImageItem()
        {
            var width = MainMenuPage.MenuImageItemWidth;
            var height = MainMenuPage.MenuImageItemHeight;

            _image = new FileImageControl { Aspect = Aspect.AspectFit };
            _image.SetBinding<MenuItem>(Image.SourceProperty, mi => mi.ImageSource);

            // StyleId reaches the inner image indirectly: it binds to BindableStyleId, whose
            // change callback copies the new value onto the image.
            this.SetBinding<MenuItem>(BindableStyleIdProperty, mi => mi.StyleId);

            _swipeControl = new SwipeControl
                {
                    SwipeCommand = new Command<SwipeCommandArgument>(arg =>
                        {
                            var handler = Swiped;
                            if (handler != null) Swiped(this, arg);
                        }),
                    ShiftCommand = new Command<ShiftCommandArgument>(arg =>
                        {
                            var handler = Translated;
                            if (handler != null) Translated(this, arg);
                        })
                };
            _swipeControl.SetBinding<MenuItem>(SwipeControl.TapCommandProperty, mi => mi.Command);
           

            this.Size(width, height);
            _swipeControl.Size(width, height);
            // The image spans the full width and 80 percent of the height left after
            // BottomPadding; for example, height 200 and padding 20 give 144. It is centred and
            // raised above room for two text-cell heights plus the padding.
            _image.Size(MainMenuPage.MenuImageItemWidth, (MainMenuPage.MenuImageItemHeight - MainMenuPage.BottomPadding) * 0.8)
                .CenterX()
                .Bottom(MainMenuPage.MenuTextItemHeight*2 + MainMenuPage.BottomPadding);
            
            Children.Add(_image);
            Children.Add(_swipeControl);
        }

        /// <summary>
        /// Disposes only the image control; the swipe control is not disposed here.
        /// </summary>
        public void Dispose()
        {
            _image.Dispose();
        }



        private static void BindableStyleIdChanged(BindableObject bindable, string oldvalue, string newvalue)
        {
            var thisControl = (MenuImageItem)bindable;
            thisControl._image.StyleId = newvalue;
        }


        public static readonly BindableProperty BindableStyleIdProperty =
            BindableProperty.Create<MenuImageItem, string>(
                control => control.BindableStyleId, string.Empty, BindingMode.OneWay, null, BindableStyleIdChanged);

        /// <summary>
        /// Skips SetValue when the value is ordinally equal, so the change callback and
        /// OnPropertyChanged run only on a real change.
        /// </summary>
        public string BindableStyleId
        {
            get { return (string)GetValue(BindableStyleIdProperty); }
            set
            {
                if (string.Equals(BindableStyleId, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(BindableStyleIdProperty, value);
                OnPropertyChanged();
            }
        }



        public event EventHandler<ShiftCommandArgument> Translated;

        /// <summary>
        /// Works like the text cell's version but without the halving, so for an equal shift the
        /// image moves twice as far: shift 300 at density 2 gives 150.
        /// </summary>
        public void DoTranslate(double shift, uint timing)
        {
            var density = GardevexApplication.Current.PlatformSpecificProvider.ScreenDensity;
            
            if (timing == 0)
            {//means immediately
                _image.TranslationX = shift / density;
            }
            else
            {
                Task.Delay(10).ContinueWith(t => Device.BeginInvokeOnMainThread(() => _image.TranslateTo(shift / density, 0, timing)));
            }
        }


    }


    /// <summary>
    /// Text carousel settings: no looping, no gap between cells, items start at 50 percent, 6
    /// buffered cells and exclusive shifting.
    /// </summary>
    public class MenutextCarousel : CarouselControl<MenuTextItem, MenuItem>
    {
        public MenutextCarousel()
        {
            ShouldLoop = false;

            ItemStartPercent = 50;

            ItemGap = 0;

            BufferSize = 6;

            ExclusiveShifting = true;
        }

    }

    /// <summary>
    /// Image carousel settings match the text carousel, except that items start at 0 percent and 5
    /// cells are buffered.
    /// </summary>
    public class MenuImagesCarousel : CarouselControl<MenuImageItem, MenuItem>
    {
        public MenuImagesCarousel()
        {
            ShouldLoop = false;
            ItemStartPercent = 0;
            ItemGap = 0;
            BufferSize = 5;
            ExclusiveShifting = true;
        }
    }
}
