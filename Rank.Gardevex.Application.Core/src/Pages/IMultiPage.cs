/*
 * Declares a container of Xamarin.Forms pages with a settable current page, a list of child pages
 * and a view model.
 */
using System.Collections.Generic;
using Rank.Gardevex.Application.Core.ViewModels;
#pragma warning disable 1591

namespace Rank.Gardevex.Application.Core.Pages
{
	public interface IMultiPage<T> where T : Xamarin.Forms.Page
	{
	    T CurrentPage { get; set; }

        ViewModelBase ViewModel { get; }

		IList<T> Children { get; }
	}
}
#pragma warning restore 1591
