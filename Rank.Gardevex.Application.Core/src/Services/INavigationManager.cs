/*
 * Declares the app's navigation surface over Xamarin.Forms pages. It covers message boxes and
 * action sheets, switching tabs by index, pushing pages and dialogs and closing them, returning
 * home, and placing views into named containers. Page types are generic parameters constrained to
 * Page, and most calls take an optional untyped navigation parameter. Two events report when
 * navigation starts and when it finishes, and HardwareBackButtonOverride holds an optional action.
 */
using System;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.ViewModels;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Services
{
    public interface INavigationManager
    {
        Task<bool> ShowMessageBox(string title, string message, string accept, string cancel = "");
        
        Task<string> ShowActionSheet(string title, string cancel, string[] options, string destroy = null);

        void ShowTabIndex(int index);

        Task Show<TPage>(object navigationParameter = null, bool shouldNavigationBarVisible = true) where TPage : Page;
        
        /// <summary>
        /// Pairs a page type with a master view model instance, and the view model type must derive
        /// from ViewModelBase.
        /// </summary>
        Task AddTab<TMasterViewModel, TPage>(TMasterViewModel masterViewModel, object navigationParameter = null) where TMasterViewModel : ViewModelBase where TPage : Page;

        Task ShowDialog<TPage>(object navigationParameter = null) where TPage : Page;
        
        Task Close(object navigationParameter = null);
        
        Task CloseDialog<TPage>(object navigationParameter = null) where TPage : Page;

        Task Home(object navigationParameter = null);

        event EventHandler Navigating;

        event EventHandler<NavigationFinishedEventArgs> PageNavigationFinished;

        /// <summary>
        /// T must be a View with a public parameterless constructor, so an implementation can build
        /// it with new T().
        /// </summary>
        void ShowView<T>(string containerName) where T : View, new();

        Action HardwareBackButtonOverride { get; set; }
        
    }
}
