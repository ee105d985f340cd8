/*
 * Image control built on WatermarkImage that runs its bound Command on a single tap. It passes
 * BindingContext to CanExecute and Execute, and executes only after
 * ActionSynchronizer.Current.Sync, given the optional shrink animation, returns true.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Rank.Gardevex.Application.Core.Services;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
	public class TappableImage : WatermarkImage
	{
		public static readonly BindableProperty CommandProperty = BindableProperty.Create<TappableImage, ICommand>(control => control.Command, null, propertyChanged: null);

		/// <summary>
		/// The constructor never sets this, so it stays false and taps run without scaling until
		/// Animate is set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool animate;

		public TappableImage()
		{
			var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			tapGesture.Tapped += Tapped;
			GestureRecognizers.Add(tapGesture);
		}

		public bool Animate
		{
			get { return animate; }
			set
			{
				if (animate == value)
					return;

				animate = value;
				// The parameterless call lets Xamarin.Forms supply the calling property's name.
				OnPropertyChanged();
			}
		}

		async void Tapped(object sender, EventArgs e)
		{
			if (Command != null && Command.CanExecute(BindingContext))
			{
				if (await ActionSynchronizer.Current.Sync(Animating))
					Command.Execute(BindingContext);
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
				OnPropertyChanged();
			}
		}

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
