/*
 * Wraps a label and an image, named in XAML as ButtonText and ButtonImage, in a tappable view that
 * runs a bound command. Setting Text or ImageSource copies the value into the matching child, and
 * each child is shown only when its value is non-empty. Most other properties pass straight
 * through to those two children. A tap checks the command, awaits ActionSynchronizer.Current.Sync
 * with the shrink animation, and executes the command only if that call returns true. The image
 * height follows ImageHeightPercentage of the control's height and is recomputed on every size
 * change.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
	public partial class ImageButton : ContentView
	{
		/// <summary>
		/// Fallback image height, computed once from the current theme when the type is first used.
		/// It applies while ImageHeightPercentage holds its default of -1.
		/// </summary>
		static readonly double defaultImageHeight = Theme.Current.FromHeightPercent(5, true);

		public static readonly BindableProperty CommandProperty = BindableProperty.Create<ImageButton, ICommand>(control => control.Command, null);
		public static readonly BindableProperty TextProperty = BindableProperty.Create<ImageButton, string>(control => control.Text, null, propertyChanged: TextChanged);
		public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create<ImageButton, string>(control => control.ImageSource, null, propertyChanged: ImageSourceChanged);
		/// <summary>
		/// The default of -1 means no percentage is set, and the SizeChanged handler then uses
		/// defaultImageHeight.
		/// </summary>
		public static readonly BindableProperty ImageHeightPercentageProperty = BindableProperty.Create<ImageButton, double>(control => control.ImageHeightPercentage, -1, propertyChanged: ImageHeightPercentageChanged);

		string automationId;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool animate;

		public ImageButton()
		{
			InitializeComponent();
			Animate = true;
			// When ClassId is empty, the label falls back to a fixed class list; OnPropertyChanged
			// applies the same rule whenever ClassId changes later.
			ButtonText.ClassId = string.IsNullOrEmpty(ClassId) ? "highlightedTextColor, smallFont" : ClassId;
			// Both children start hidden until TextChanged or ImageSourceChanged receives a
			// non-empty value.
			ButtonText.IsVisible = false;
			ButtonImage.HeightRequest = defaultImageHeight;
			ButtonImage.IsVisible = false;

			SizeChanged += (sender, args) =>
			{
				// This runs after layout, when Height holds the real size; for example, Height 200
				// with percentage 25 gives 200 * 25 / 100 = 50.
				ButtonImage.HeightRequest = ImageHeightPercentage == -1 ? defaultImageHeight : Height * ImageHeightPercentage / 100;
			};

			var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			tapGesture.Tapped += async (sender, args) =>
			{
				// BindingContext is the parameter for both CanExecute and Execute, so the command
				// receives the object this button is bound to.
				if (Command != null && Command.CanExecute(BindingContext))
				{
					// Execution waits for the animation passed to Sync and is skipped when Sync
					// returns false.
					if (await ActionSynchronizer.Current.Sync(Animating))
						Command.Execute(BindingContext);
				}
			};
			GestureRecognizers.Add(tapGesture);
		}

		static void ImageHeightPercentageChanged(BindableObject bindable, double oldValue, double newValue)
		{
			var imageButton = (ImageButton)bindable;
			// Applies the new percentage right away against the current Height; the SizeChanged
			// handler applies it again after each later resize.
			imageButton.ButtonImage.HeightRequest = imageButton.Height * newValue / 100;
		}

		static void TextChanged(BindableObject bindable, string oldValue, string newValue)
		{
			var imageButton = (ImageButton)bindable;
			imageButton.ButtonText.Text = newValue;
			// Visibility is re-evaluated for both children from the stored property values, not
			// just for the one that changed.
			SetControlsVisibility(imageButton);
		}

		static void ImageSourceChanged(BindableObject bindable, string oldValue, string newValue)
		{
			var imageButton = (ImageButton)bindable;
			// The string goes through Xamarin.Forms' implicit ImageSource conversion, which
			// produces a URI source for absolute URIs and a file source otherwise.
			imageButton.ButtonImage.Source = (Xamarin.Forms.ImageSource)newValue;
			SetControlsVisibility(imageButton);
		}

		static void SetControlsVisibility(ImageButton ib)
		{
			ib.ButtonText.IsVisible = !string.IsNullOrEmpty(ib.Text);
			ib.ButtonImage.IsVisible = !string.IsNullOrEmpty(ib.ImageSource);
		}

		public string AutomationId
		{
			get { return automationId; }
			set
			{
				// Ordinal equality skips redundant notifications and StyleId rewrites.
				if (string.Equals(automationId, value, StringComparison.Ordinal))
					return;

				automationId = value;
				OnPropertyChanged("AutomationId");
				// The child ids derive from this value: "Login" yields "Login.Text" and
				// "Login.Image".
				ButtonText.StyleId = string.Format("{0}.Text", value);
				ButtonImage.StyleId = string.Format("{0}.Image", value);
			}
		}

		public Aspect Aspect
		{
			get { return ButtonImage.Aspect; }
			set
			{
				if (Aspect == value)
					return;

				ButtonImage.Aspect = value;
				OnPropertyChanged("Aspect");
			}
		}

		public bool Animate
		{
			get { return animate; }
			set
			{
				if (animate == value)
					return;

				animate = value;
				OnPropertyChanged("Animate");
			}
		}

		public double ImageHeightPercentage
		{
			get { return (double)GetValue(ImageHeightPercentageProperty); }
			set
			{
				if (ImageHeightPercentage == value)
					return;

				SetValue(ImageHeightPercentageProperty, value);
				OnPropertyChanged("ImageHeightPercentage");
			}
		}

		public string ImageSource
		{
			get { return (string)GetValue(ImageSourceProperty); }
			set
			{
				if (string.Equals(ImageSource, value, StringComparison.Ordinal))
					return;

				SetValue(ImageSourceProperty, value);
				OnPropertyChanged("ImageSource");
			}
		}

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set
			{
				if (string.Equals(Text, value, StringComparison.Ordinal))
					return;

				SetValue(TextProperty, value);
				OnPropertyChanged("Text");
			}
		}

		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set
			{
				if (Command == value)
					return;

				SetValue(CommandProperty, value);
				OnPropertyChanged("Command");
			}
		}

		public TextAlignment TextXAlign
		{
			get { return ButtonText.XAlign; }
			set
			{
				if (TextXAlign == value)
					return;

				ButtonText.XAlign = value;
				OnPropertyChanged("TextXAlign");
			}
		}

		public TextAlignment TextYAlign
		{
			get { return ButtonText.YAlign; }
			set
			{
				if (TextYAlign == value)
					return;

				ButtonText.YAlign = value;
				OnPropertyChanged("TextYAlign");
			}
		}

		public string TextClassId
		{
			get { return ButtonText.ClassId; }
			set
			{
				if (string.Equals(TextClassId, value, StringComparison.Ordinal))
					return;

				ButtonText.ClassId = value;
				OnPropertyChanged("TextClassId");
			}
		}

		public LineBreakMode TextLineBreakMode
		{
			get { return ButtonText.LineBreakMode; }
			set
			{
				if (TextLineBreakMode == value)
					return;

				ButtonText.LineBreakMode = value;
				OnPropertyChanged("TextLineBreakMode");
			}
		}

		public string TextStyleId
		{
			get { return ButtonText.StyleId; }
			set
			{
				if (string.Equals(TextStyleId, value, StringComparison.Ordinal))
					return;

				ButtonText.StyleId = value;
				OnPropertyChanged("TextStyleId");
			}
		}

		/// <summary>
		/// This setter has no equality check, so every assignment raises a change notification.
		/// </summary>
		public LayoutOptions TextHorizontalOptions
		{
			get { return ButtonText.HorizontalOptions; }
			set
			{
				ButtonText.HorizontalOptions = value;
				OnPropertyChanged("TextHorizontalOptions");
			}
		}

		public LayoutOptions TextVerticalOptions
		{
			get { return ButtonText.VerticalOptions; }
			set
			{
				ButtonText.VerticalOptions = value;
				OnPropertyChanged("TextVerticalOptions");
			}
		}

		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			// Keeps the label's ClassId in step with this control's ClassId, using the
			// constructor's fallback list when it is empty.
			if (propertyName == "ClassId")
				ButtonText.ClassId = string.IsNullOrEmpty(ClassId) ? "highlightedTextColor, smallFont" : ClassId;
		}

		/// <summary>
		/// Shrinks the control to half scale and back, 100 ms each way, about 200 ms in total; it
		/// completes at once when Animate is false.
		/// </summary>
		async Task Animating()
		{
			if (Animate)
			{
				await this.ScaleTo(0.5, 100);
				await this.ScaleTo(1, 100);
			}
		}
	}
}
