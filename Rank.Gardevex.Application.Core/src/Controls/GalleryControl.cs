using Rank.Gardevex.Application.Core.Models;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
	/// <summary>
	/// Shows one picture of a gallery at a time; the platform renderer calls ShowNext and
	/// ShowPrevious on a swipe. The picture shown is written back through CurrentPicture.
	/// </summary>
	public class GalleryControl : Image
	{
		public static readonly BindableProperty PicturesProperty = BindableProperty.Create((GalleryControl control) => control.Pictures, default(GalleryPictureInfo[]), propertyChanged: PicturesChanged);

		public static readonly BindableProperty CurrentPictureProperty = BindableProperty.Create((GalleryControl control) => control.CurrentPicture, default(GalleryPictureInfo), BindingMode.OneWayToSource);

		private int _currentPictureIndex;

		private static void PicturesChanged(BindableObject bindable, GalleryPictureInfo[] oldValue, GalleryPictureInfo[] newValue)
		{
			((GalleryControl)bindable).SetCurrentPictureIndex(0);
		}

		public GalleryPictureInfo[] Pictures
		{
			get { return (GalleryPictureInfo[])GetValue(PicturesProperty); }
			set { SetValue(PicturesProperty, value); }
		}

		public GalleryPictureInfo CurrentPicture
		{
			get { return (GalleryPictureInfo)GetValue(CurrentPictureProperty); }
			set { SetValue(CurrentPictureProperty, value); }
		}

		public void ShowNext()
		{
			SetCurrentPictureIndex(_currentPictureIndex + 1);
		}

		public void ShowPrevious()
		{
			SetCurrentPictureIndex(_currentPictureIndex - 1);
		}

		/// <summary>
		/// Out-of-range indexes are ignored, so the gallery stops at either end.
		/// </summary>
		private void SetCurrentPictureIndex(int i)
		{
			if (Pictures == null || i < 0 || i > Pictures.Length - 1)
			{
				return;
			}

			_currentPictureIndex = i;
			CurrentPicture = Pictures[i];
			Source = CurrentPicture.Url;
		}
	}
}
