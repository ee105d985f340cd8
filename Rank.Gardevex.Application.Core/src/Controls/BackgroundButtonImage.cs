/*
 * Shows an image centred inside a background button, sized by a bindable ImageSize and loaded from
 * a bindable ImageSource file path. The constructor builds the image child and wires handlers
 * through LayoutButton. After that, changes to Rect re-run Render, and changes to ImageSize or to
 * the control's own size re-apply the image size. Render stretches the inherited box to the Rect,
 * fits the image width inside the padding and centres it both ways before laying out.
 */
using System;
using System.Linq.Expressions;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
   public class BackgroundButtonImage : BackgroundButton
   {
      /// <summary>
      /// Created in LayoutButton, which the constructor calls, so it exists before the
      /// property-changed callbacks cast the bindable and write to it.
      /// </summary>
      private FileImageControl _image;

      public BackgroundButtonImage()
      {
         LayoutButton();
      }

      /// <summary>
      /// Defaults to 200 by 90, which LayoutButton applies to the image as soon as the control is
      /// built.
      /// </summary>
      public static readonly BindableProperty ImageSizeProperty =
          BindableProperty.Create<BackgroundButtonImage, Size>(control => control.ImageSize,
          defaultValue: new Size(200.0, 90.0),
          propertyChanged: ImageSizeChanged);

      private static void ImageSourceChanged(BindableObject bindable, string oldValue, string newValue)
      {
         var view = (BackgroundButtonImage)bindable;
         view._image.Source = newValue;
      }

      public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create<BackgroundButtonImage,string>(control => control.ImageSource, null,
         propertyChanged: ImageSourceChanged);
      private static void ImageSizeChanged(BindableObject bindable, Size oldValue, Size newValue)
      {
         var view = (BackgroundButtonImage)bindable;

            view._image.Size(newValue);
      }

      public override void LayoutButton()
      {
         _image = new FileImageControl { Aspect = Aspect.AspectFit, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };

            _image.Size( ImageSize);
         Children.Add(_image);

         SizeChanged += (sender, args) =>
         {

               _image.Size(ImageSize);

         };

         PropertyChanged += (sender, args) =>
         {
            if (args.PropertyName == RectProperty.PropertyName)
            {
               Render(); 
            }
            if (args.PropertyName == ImageSizeProperty.PropertyName)
            {
                _image.Size( ImageSize);
            }
         };

         Animate = true;
         Render();
      }

      public override void Render()
      {
         var rect = (Rectangle)GetValue(RectProperty);

         var boxRect = _box.Rect();
         boxRect.Width = rect.Width;
         boxRect.Height = rect.Height;
         _box.Set( boxRect);

         // Example: a Rect width of 300 with InnerPadding 10 gives a 280 wide image, and a box at
         // Y 20 with height 100 holding an image of height 60 puts the image top at 40.
         _image.Width(rect.Width - 2.0*InnerPadding)
            .CenterX(_box)
            .Top(boxRect.Y + (boxRect.Height - _image.Rect().Height) / 2.0);
         
         Layout(rect);

         DoLayout();
      }


      public Size ImageSize
      {
         get { return (Size)GetValue(ImageSizeProperty); }
         set
         {
            if (ImageSize == value)
               return;

            SetValue(ImageSizeProperty, value);
            OnPropertyChanged("ImageSize");
         }
      }

      public string ImageSource
      {
         get { return (string)GetValue(ImageSourceProperty); }
         set
         {
            // The comparison ignores case, so a new path that differs only in letter case is
            // dropped and the image keeps its old source.
            if (String.Equals(ImageSource, value, StringComparison.OrdinalIgnoreCase))
               return;

            SetValue(ImageSourceProperty, value);
            OnPropertyChanged("ImageSource");
         }
      }
   }
}
