using System;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Application.Core.Controls;
using System.ComponentModel;

namespace Rank.Gardevex.Application.Android.Renderers {
    /// <summary>
    /// Shows a bundled drawable named after the FileImageSource file, with Aspect mapped to an
    /// Android scale type.
    /// </summary>
    public class FileImageControlRenderer : ViewRenderer<FileImageControl, global::Android.Widget.ImageView>
    {
        public FileImageControlRenderer() {}

        #region Overrides of VisualElementRenderer<Image>

        /// <summary>
        ///     Creates the native image view for a new element.
        /// </summary>
        /// <param name="e"> A <see cref="T:Xamarin.Forms.Platform.Android.ElementChangedEventArgs`1" /> object that contains the event value. </param>
        protected override void OnElementChanged(ElementChangedEventArgs<FileImageControl> e) {
            // Native view is created only for the first element; image and aspect follow each new element.
            if (e.OldElement == null) {
                var image = new global::Android.Widget.ImageView(Context);
                SetNativeControl(image);
            }
            if (e.NewElement != null) {
                SetBitmap();
                SetScale();
            }

            base.OnElementChanged(e);

            var element = Element;
            if (element != null)
            {
                // Element disposal also tears down this renderer.
                element.Disposing += delegate
                {
                    Renderers.ObjectDisposer.Destroy(this, e.NewElement);
                };
            }

            this.SubscribeElement(e.NewElement);

            AutomationRenderer.Render(e.NewElement, Control);
        }

        /// <summary>
        ///     Method responsible for handling property changes of underlying <see cref="P:ViewRenderer`2.Element" />.
        /// </summary>
        /// <param name="sender"> The <see cref="T:System.Object" /> that caused the event to invoke. </param>
        /// <param name="e"> A <see cref="T:System.ComponentModel.PropertyChangedEventArgs" /> object that contains the event value. </param>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Image.AspectProperty.PropertyName) {
                SetScale();
            }
            if (e.PropertyName == Image.SourceProperty.PropertyName) {
                SetBitmap();
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Resolves a drawable by the lower-cased file name before the first dot, e.g. "Logo.png"
        /// becomes "logo"; no source clears the image.
        /// </summary>
        private void SetBitmap() {
            if (Resources != null && Element.Source != null) {
                var resourceId = Resources.GetIdentifier(((FileImageSource)Element.Source).File.Split(new char[] { '.' })[0].ToLower(), "drawable", GardevexApplication.Current.PlatformSpecificProvider.PackageName);
                // The bitmap wrapper is disposed once handed to the view.
                using (Bitmap bitmap = BitmapFactory.DecodeResource(Xamarin.Forms.Forms.Context.Resources, resourceId)) {
                    Control.SetImageBitmap(bitmap);
                }

                // Forces managed and Java collection after each decode to release bitmap memory
                // early.
                System.GC.Collect();
                Java.Lang.JavaSystem.Gc();
            } else {
                Control.SetImageBitmap(null);
            }
        }

        private void SetScale() {
            // The returned Java scale type object is disposed once applied.
            using (var type = ToScaleType(Element.Aspect)) {
                Control.SetScaleType(type);
            }
        }

        /// <summary>
        /// Returns the scale type for given aspect.
        /// </summary>
        /// <param name="aspect">Aspect.</param>
        public static global::Android.Widget.ImageView.ScaleType ToScaleType(Aspect aspect) {
            switch (aspect) {
                case Aspect.AspectFill:
                    return global::Android.Widget.ImageView.ScaleType.CenterCrop;

                case Aspect.Fill:
                    return global::Android.Widget.ImageView.ScaleType.FitXy;

                default:
                    return global::Android.Widget.ImageView.ScaleType.FitCenter;
            }
        }
        #endregion
    }
}
