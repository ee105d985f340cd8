/*
 * Mirrors the Xamarin.Forms page members used for navigation and prompts: the INavigation, action
 * sheets, two DisplayAlert overloads and the current page.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Services
{
    public interface INavigationPage
    {
        INavigation Navigation { get; }

        Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons);

        Task DisplayAlert(string title, string message, string accept);

        /// <summary>
        /// Only this four-argument overload returns a bool; the three-argument one returns a plain
        /// Task.
        /// </summary>
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);

        Page CurrentPage {get;}
    }
}
