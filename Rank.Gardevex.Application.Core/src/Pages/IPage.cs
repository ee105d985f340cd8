using System;
using MetroLog;
using Rank.Gardevex.Application.Core.ViewModels;

namespace Rank.Gardevex.Application.Core.Pages
{
	/// <summary>
	/// The Page interface declares properties and methods that need to be accessible
	/// to concrete implementations of the Page.
	/// </summary>
	public interface IPage : IDisposable
	{
		/// <summary>
		/// Called once the page is built, before subscriptions are made.
		/// </summary>
		void Initialize();

		/// <summary>
		/// Gets the view model.
		/// </summary>
		/// <value>The view model.</value>
		ViewModelBase ViewModel { get; }

		/// <summary>
		/// Raised before disposal, letting listeners detach first.
		/// </summary>
		event EventHandler Destroying;
		 
		ILogger Logger { get; set; }

		/// <summary>
		/// Untyped, so each page casts it to its own parameter type.
		/// </summary>
		object NavigationParameter { get; }

		void InitializeSubscribe();
	}
}
