/*
 * Builds one row of the casino finder list as a native Android view, stacking a watermark, the
 * casino photo, a dark overlay, name and address text, a distance button and a favourite icon in a
 * fixed-size RelativeLayout. The constructor creates and styles the child views once and then
 * calls Update, which binds a casino to them. Update can be called again to reuse the same row for
 * another casino. The photo loads asynchronously, and the bound Casino property together with the
 * ListView's visible range decide whether a finished load is still shown. Taps read the Casino
 * property at click time, so they act on whichever casino is bound at that moment.
 */
using System;
using Android.Graphics;
using Android.Widget;
using Rank.Gardevex.Application.Android.Support;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.TabPages;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using RelativeLayout = Android.Widget.RelativeLayout;
using ListView = Android.Widget.ListView;
using Color = Android.Graphics.Color;

namespace Rank.Gardevex.Application.Android.Renderers.CasinoFinder
{
    public class CasinoListCell : RelativeLayout
    {
        /// <summary>
        /// The owning list, kept only so its visible range can be read when an image load finishes.
        /// </summary>
        readonly ListView _list;
        readonly ImageView _image;
        readonly TextView _name;
        readonly TextView _address;
        readonly TextView _mapLocateText;
        readonly TextView _favouriteIcon;

        public CasinoListCell(global::Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model.Casino casino, ListView list) : base(Forms.Context)
        {
            _list = list;
            // Sizes from MapTabPage are in device-independent units and are scaled by display
            // density to pixels; for example, at density 2 a ListItemWidth of 150 gives a width of
            // 300 px.
            float density = Forms.Context.Resources.DisplayMetrics.Density;
            int width = (int)(density * MapTabPage.ListItemWidth);
            int height = (int)(density * MapTabPage.ListItemHeight);

            var infoPanel = new RelativeLayout(Context);
            var mapLocate = new RelativeLayout(Context);
            var mapIcon = new ImageView(Context);
             _mapLocateText = new TextView(Context);
            _image = new ImageView(Context);
            var overlay = new TextView(Context);
            _name = new TextView(Context);
            var watermark = new TextView(Context);
            _address = new TextView(Context);
            _favouriteIcon = new TextView(Context);

            infoPanel.AddView(_name);
            infoPanel.AddView(_address);

            mapLocate.AddView(mapIcon);
            mapLocate.AddView(_mapLocateText);

            // Children are drawn in the order they are added, so the watermark sits under the
            // photo, the half-transparent black overlay darkens the photo, and the text, distance
            // button and favourite icon draw on top.
            AddView(watermark);
            AddView(_image);
            AddView(overlay);
            AddView(infoPanel);
            AddView(mapLocate);
            AddView(_favouriteIcon);

            LayoutParameters = (new RelativeLayout.LayoutParams(width, height));

            infoPanel.LayoutParameters = new RelativeLayout.LayoutParams(width, height);

            infoPanel.SetPadding((int)(density * 10), (int)(density * 5), (int)(density * 5), (int)(density * 5));

            // The distance button takes the right 30% of the row: with a width of 300 px it is 90
            // px wide and pushed 210 px from the left, while the name and address are capped at
            // the left 70%, so the two areas do not overlap.
            var mapLocateParams = new RelativeLayout.LayoutParams((int) (width*0.3), height);
            mapLocateParams.SetMargins((int) (width*0.7), 0, 0, 0);
            mapLocate.LayoutParameters = mapLocateParams;
            mapLocate.SetPadding(0,0,0, (int) (25 * density));

            var mapIconParams = new RelativeLayout.LayoutParams((int) (density*MapLocateButton.ImageSizeListView.Width),
                (int) (density*MapLocateButton.ImageSizeListView.Height));
            mapIconParams.AddRule(LayoutRules.CenterHorizontal);
            mapIconParams.AddRule(LayoutRules.AlignParentBottom);
            // The icon's bottom margin equals the distance text height, so the icon stands just
            // above the text, which is also aligned to the bottom of the same container.
            mapIconParams.SetMargins(0, 0, 0, (int)(density * MapLocateButton.TextSize.Height));
            mapIcon.LayoutParameters = mapIconParams;
            mapIcon.SetScaleType(ImageView.ScaleType.CenterInside);
            mapIcon.SetImageResource(Resource.Drawable.casino_finder_location_badge_empty);

            var mapLocateTextParams = new RelativeLayout.LayoutParams(
                (int) (0.3*width), (int) (density*MapLocateButton.TextSize.Height));
            mapLocateTextParams.AddRule(LayoutRules.AlignParentBottom);
            _mapLocateText.LayoutParameters = mapLocateTextParams;
            _mapLocateText.ContentDescription = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.CasinosListView.Distance.MilageValue";
            _mapLocateText.SetTextColor(Theme.Current.White.ToAndroid());
            _mapLocateText.SetTextSize(global::Android.Util.ComplexUnitType.Dip, (float)Theme.Current.MediumFontSize);
            _mapLocateText.Typeface = Typeface.CreateFromAsset(Context.Assets, Theme.Current.FuturaMedium.FontFileName);
            _mapLocateText.Gravity = global::Android.Views.GravityFlags.CenterHorizontal | global::Android.Views.GravityFlags.Bottom;

            // The photo, overlay and watermark all fill the whole row, and CenterCrop fills that
            // box by cropping instead of stretching.
            _image.LayoutParameters = new RelativeLayout.LayoutParams(width, height);
            _image.SetScaleType(ImageView.ScaleType.CenterCrop);
            _image.ContentDescription = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.CasinosListView.Image";

            overlay.LayoutParameters = new RelativeLayout.LayoutParams(width, height);
            overlay.SetBackgroundColor(Color.Argb(128, 0, 0, 0));

            watermark.Text = FontIcon.Watermark;
            watermark.LayoutParameters = new RelativeLayout.LayoutParams(width, height);
            watermark.SetTextColor(Theme.Current.Watermark.ToAndroid());
            // The watermark font size is derived from the unscaled list item size and applied in
            // dip, so it scales with density like the row itself.
            watermark.SetTextSize(global::Android.Util.ComplexUnitType.Dip, (float)WatermarkImage.GetWatermarkFontSize(MapTabPage.ListItemWidth, MapTabPage.ListItemHeight));
            watermark.Typeface = Typeface.CreateFromAsset(Context.Assets, Theme.Current.IconFontFamily.FontFileName);
            watermark.Gravity = global::Android.Views.GravityFlags.Center;

            var favouriteIconParams = new RelativeLayout.LayoutParams(width, height);
            favouriteIconParams.AddRule(LayoutRules.AlignRight);

            _favouriteIcon.LayoutParameters = favouriteIconParams;
            _favouriteIcon.Text = FontIcon.Favourite;
            _favouriteIcon.SetTextColor(Theme.Current.White.ToAndroid());
            _favouriteIcon.SetTextSize(global::Android.Util.ComplexUnitType.Dip, (float)Theme.Current.BigIconFontSize);
            _favouriteIcon.Typeface = Typeface.CreateFromAsset(Context.Assets, Theme.Current.IconFontFamily.FontFileName);
            _favouriteIcon.Gravity = global::Android.Views.GravityFlags.Right;


            // At a height of 200 px the name box is 130 px tall with bottom-aligned text, and the
            // address box below is 55 px tall and pinned to the panel bottom with top-aligned
            // text, so the two lines sit close together.
            _name.LayoutParameters = new RelativeLayout.LayoutParams((int)(width * 0.7), (int)(height * 0.7 - 10));
            _name.ContentDescription = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.CasinosListView.CasinoName";
            _name.SetTextColor(Theme.Current.White.ToAndroid());
            _name.SetTextSize(global::Android.Util.ComplexUnitType.Dip, (float)Theme.Current.ListViewLargeFontSize);
            _name.Typeface = Typeface.CreateFromAsset(Context.Assets, Theme.Current.FuturaBold.FontFileName);
            _name.Gravity = global::Android.Views.GravityFlags.Bottom;

            var addressParams = new RelativeLayout.LayoutParams((int)(width * 0.7), (int)(height * 0.3 - 5));
            addressParams.AddRule(LayoutRules.AlignParentBottom);
            _address.LayoutParameters = addressParams;
            _address.ContentDescription = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.CasinosListView.AddressLine";
            _address.SetTextColor(Theme.Current.White.ToAndroid());
            _address.SetTextSize(global::Android.Util.ComplexUnitType.Dip, (float)Theme.Current.MediumFontSize);
            _address.Typeface = Typeface.CreateFromAsset(Context.Assets, Theme.Current.FuturaMedium.FontFileName);
            _address.Gravity = global::Android.Views.GravityFlags.Top;

            // Reads Casino at tap time rather than the constructor argument, so a row rebound by
            // Update opens the details of its current casino; nothing happens when the command is
            // null or CanExecute is false.
            Click += (sender, args) => { var detailsCommand = Casino.ViewCasinoDetailsCommand; if (detailsCommand != null && detailsCommand.CanExecute(Casino)) detailsCommand.Execute(Casino); };
            // CanExecute is checked before the push animation starts, and FocusCasinoCommand runs
            // only after the task from AnimatePush completes.
            mapLocate.Click += (sender, args) => { var focusCommand = Casino.FocusCasinoCommand; if (focusCommand != null && focusCommand.CanExecute(Casino)) mapLocate.AnimatePush().ContinueWith(t => { focusCommand.Execute(Casino); }); };

            Update(casino);
        }

        public global::Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model.Casino Casino { get; set; }

        /// <summary>
        /// Rebinds the row to a casino; this is called from the constructor and can be called again
        /// when the row is reused.
        /// </summary>
        public void Update(global::Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model.Casino casino)
        {
            Casino = casino;

            // Clears the previous bitmap first, so a reused row shows no stale photo while the new
            // one loads, and shows none at all when the casino has no image source.
            _image.SetImageBitmap(null);
            if (!String.IsNullOrEmpty(Casino.AbsoluteImageSource))
            {
                var imageSource = new UriImageSource() { Uri = new Uri(Casino.AbsoluteImageSource, UriKind.Absolute) };
                IImageSourceHandler handler = new ImageLoaderSourceHandler();
                // The image is fetched through the Forms image handler, and the result is applied
                // on the main thread, because Android views may only be changed there.
                handler.LoadImageAsync(imageSource, Forms.Context).ContinueWith(x =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            // Reading Result rethrows when the load failed; the catch below then
                            // leaves the image cleared.
                            Bitmap bitmap = x.Result;
                            // The bitmap is applied only if the row still shows the captured casino
                            // and its index is within the visible range, so a late result does not
                            // land on a row that has been rebound or has moved off screen.
                            if (ReferenceEquals(Casino, casino) &&
                                _list.FirstVisiblePosition <= casino.Index &&
                                casino.Index <= _list.LastVisiblePosition)
                            {
                                _image.SetImageBitmap(bitmap);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    });
                }
                    );
            }

            // Invisible rather than Gone, so the icon keeps its layout space when it is hidden.
            if (casino.Favourite)
            {
                _favouriteIcon.Visibility = global::Android.Views.ViewStates.Visible;
            }
            else
            {
                _favouriteIcon.Visibility = global::Android.Views.ViewStates.Invisible;
            }
            // The distance text stays empty until the casino's distance has been calculated.
            _mapLocateText.Text = (Casino.IsDistanceCalculated) ? Casino.ShortDistance : String.Empty;
            _name.Text = Casino.SecondaryName;
            _address.Text = Casino.DisplayAddress;
        }
    }
}
