using System.Windows.Input;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
	/// <summary>
	/// An image laid over a map; the platform renderer runs Command with the BindingContext when
	/// the image is touched.
	/// </summary>
	public class MapOverlayImageControl : Image
	{
		public static readonly BindableProperty CommandProperty = BindableProperty.Create((MapOverlayImageControl control) => control.Command, default(ICommand));

		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}
	}
}
