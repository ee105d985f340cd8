/*
 * Shows one picture at a time from a bound array and moves between pictures on swipes: a left
 * swipe calls ShowNext and a right swipe calls ShowPrevious. Every index change, whether it comes
 * from a swipe, a binding or a new Pictures array, goes through SetCurrentPictureIndex. That
 * method keeps the index in range, updates the image source and passes the shown picture to
 * PictureChangedCommand. The private field and the bindable CurrentPictureIndex are kept equal
 * because the property's change callback re-enters SetCurrentPictureIndex.
 */
using System.Windows.Input;

using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rank.Gardevex.Application.Core.Controls
{
	public partial class SwipeGalleryControl : LayoutControl
	{
		public static readonly BindableProperty PictureChangedCommandProperty = BindableProperty.Create((SwipeGalleryControl control) => control.PictureChangedCommand, default(ICommand));

		public static readonly BindableProperty PicturesProperty = BindableProperty.Create((SwipeGalleryControl control) => control.Pictures, default(GalleryPictureInfo[]), propertyChanged: PicturesChanged);

		public static readonly BindableProperty CurrentPictureIndexProperty =
			BindableProperty.Create((SwipeGalleryControl control) => control.CurrentPictureIndex, 0, propertyChanged: PictureIndexChanged);

		private int _currentPictureIndex;

		public SwipeGalleryControl()
		{
			InitializeComponent();

			GalerySwipeControl.SwipeCommand =
				new Command<SwipeCommandArgument>(args =>
				{
					switch (args.SwipeDirection)
					{
						case SwipeDirection.Left:
							ShowNext();
							break;
						case SwipeDirection.Right:
							ShowPrevious();
							break;
					}
				});
		}

		private static void PictureIndexChanged(BindableObject bindable, int oldValue, int newValue)
		{
			var c = (SwipeGalleryControl)bindable;

			c.SetCurrentPictureIndex(newValue);
		}

		/// <summary>
		/// A null or empty array leaves the index untouched, and any other array restarts at the
		/// first picture.
		/// </summary>
		private static void PicturesChanged(BindableObject bindable, GalleryPictureInfo[] oldvalue, GalleryPictureInfo[] newValue)
		{
			if (newValue == null || newValue.Length <= 0) return;

			var c = (SwipeGalleryControl)bindable;

			c.SetCurrentPictureIndex(0);
		}

		protected override void LayoutChildren(double x, double y, double width, double height)
		{
			// Generate a sequence of calls!
			this.Fill().Left().Top();

			GaleryImage.Fill().Left().Top();

			GalerySwipeControl.Fill().Left().Top();
			
			base.LayoutChildren(x, y, width, height);
		}

		public ICommand PictureChangedCommand
		{
			get
			{
				return (ICommand)GetValue(PictureChangedCommandProperty);
			}
			set
			{
				if (PictureChangedCommand == value) return;
				SetValue(PictureChangedCommandProperty, value); 
				OnPropertyChanged();
			}
		}

		public GalleryPictureInfo[] Pictures
		{
			get { return (GalleryPictureInfo[])GetValue(PicturesProperty); }
			set
			{
				SetValue(PicturesProperty, value);
				OnPropertyChanged();
			}
		}

		public int CurrentPictureIndex
		{
			get { return (int)GetValue(CurrentPictureIndexProperty); }
			set
			{
				if (_currentPictureIndex == value) return;
				SetValue(CurrentPictureIndexProperty, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// There is no wrap-around: on the last of 5 pictures ShowNext asks for index 5, which
		/// SetCurrentPictureIndex rejects, so nothing changes.
		/// </summary>
		public virtual void ShowNext()
		{
			SetCurrentPictureIndex(_currentPictureIndex + 1);
		}

		public virtual void ShowPrevious()
		{
			SetCurrentPictureIndex(_currentPictureIndex - 1);
		}

		private void SetCurrentPictureIndex(int i)
		{
			if (Pictures != null && Pictures.Length > 0)
			{
				if (i < 0)
				{
					return;
				}

				if (i > Pictures.Length - 1)
				{
					return;
				}

				_currentPictureIndex = i;

				// When the bindable value differs, SetValue raises PictureIndexChanged, which
				// calls back in with the same index. That second pass finds the two equal and
				// loads the picture, so the image update and the command run only once. Example:
				// from index 2, ShowNext sets the field to 3, SetValue re-enters, and picture 3 is
				// shown.
				if (CurrentPictureIndex != i)
				{
					SetValue(CurrentPictureIndexProperty, i);
					return;
				}

				var picture = Pictures[_currentPictureIndex];

				GaleryImage.Source = picture.Url;

				if (PictureChangedCommand != null && PictureChangedCommand.CanExecute(picture))
				{
					PictureChangedCommand.Execute(picture);
				}
			}
		}
	}
}
