using System;
using Xamarin.Forms;
using System.IO;

namespace Rank.Gardevex.Application.Core.Controls
{	
	/// <summary>
	/// File image control.
	/// </summary>
	public class FileImageControl : Image
	{

		#region Methods

		/// <summary>
		/// Dispose this instance.
		/// </summary>
		public void Dispose()
		{
			// The handler is copied before the null check so an unsubscribe between the check and
			// the call cannot cause a null reference.
			var handler = Disposing;
			if (handler != null)
				handler(this, new EventArgs());
		}

		#endregion

		#region Fields

		#endregion

		#region Events

		/// <summary>
		/// Occurs when disposing.
		/// </summary>
		public event EventHandler Disposing;
		#endregion
	}
}
