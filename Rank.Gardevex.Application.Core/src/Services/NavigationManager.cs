using Unity;
using Unity.Resolution;
using Rank.Gardevex.Application.Core.Exceptions;
using Rank.Gardevex.Application.Core.Pages;
using Rank.Gardevex.Application.Core.Pages.MainMenu;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Services
{
    /// <summary>
    ///     The <see cref = "NavigationManager" /> manages how panes are opened and closed.
    /// </summary>
    public class NavigationManager : INavigationManager
    {
        /// <summary>
        ///     Runs actions on the main thread.
        /// </summary>
        private readonly IMainThreadRunner _mainThreadRunner;

        /// <summary>
        /// This lock serialises the navigate callbacks run on the main thread, so two navigations
        /// do not interleave their start.
        /// </summary>
        private readonly object _threadLock = new object();

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="mainThreadRunner"></param>
        public NavigationManager(IMainThreadRunner mainThreadRunner)
        {
            // The most recently constructed instance is exposed statically through Current.
            Current = this;
            _mainThreadRunner = mainThreadRunner;
        }

        /// <summary>
        /// This adds a resolved page as a child of the current master page rather than pushing it.
        /// The page must be an IPage whose view model is an ITabViewModel of the master view model
        /// type.
        /// </summary>
        public Task AddTab<TMasterViewModel, TPage>(TMasterViewModel masterViewModel, Object navigationParameter = null)
            where TMasterViewModel : ViewModelBase
            where TPage : Page
        {
            // Create and hook up the viewmodel that derives from this to the tab page instance
            return Navigate<TPage>((p, tcs) =>
            {
                var page = p as IPage;
                if (page == null)
                {
                    tcs.SetException(new Exception("Tab page is not IPage."));
                    return Task.FromResult(p);
                }

                var model = page.ViewModel as ITabViewModel<TMasterViewModel>;
                if (model == null)
                {
                    tcs.SetException(new Exception("Tab page view model is not ITabViewModel."));
                    return Task.FromResult(p);
                }
                // The tab view model is linked to its master before the page joins the tab
                // collection.
                model.Root = masterViewModel;

                if (CurrentMasterPage == null)
                {
                    tcs.SetException(new Exception("Current page is not a tabbed page."));
                    return Task.FromResult(p);
                }

                CurrentMasterPage.Children.Add(p);
                // The completion source is resolved synchronously because adding a tab child
                // involves no platform transition to wait for.
                tcs.SetResult(p);

                return Task.FromResult(p);
            }, navigationParameter, shouldNavigationBarVisible: false).WithErrorHandling();
        }

        /// <summary>
        ///     The master page, cached for page factory resolution.
        /// </summary>
        public static IMultiPage<Page> CurrentMasterPage
        {
            get
            {
                // An explicitly requested master page wins. Otherwise the startup page's current
                // page is used, if it is a multi-page.
                return RequestedMasterPage ?? GardevexApplication.Current.StartupPage?.CurrentPage as IMultiPage<Page>;
            }
        }

        /// <summary>
        ///     ViewModel setting this will take priority over other page discovery techniques
        ///     This is usefull in situations where your masterpage factory can predict what the 'CurrentMasterPage' will be
        ///     in the case where you are navigating immediatly after creating a masterpage (Such as from a Mobile Nav alert)
        /// </summary>
        public static IMultiPage<Page> RequestedMasterPage { get; set; }

        /// <summary>
        ///     The navigation object that handles page transitions.
        /// </summary>
        private INavigation Navigator
        {
            get { return GardevexApplication.Current.StartupPage.Navigation; }
        }

        /// <summary>
        ///     Show a message box.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="accept"></param>
        /// <param name="cancel"></param>
        /// <returns></returns>
        public Task<bool> ShowMessageBox(string title, string message, string accept, string cancel = null)
        {
            return _mainThreadRunner.Run(() =>
            {
                Task<bool> task;
                if (string.IsNullOrEmpty(cancel))
                {
                    var result = GardevexApplication.Current.StartupPage.DisplayAlert(
                        title,
                        message,
                        accept);
                    // With no cancel button the alert has a single choice, so completion is always
                    // reported as true.
                    task = result.ContinueWith(t => true);
                }
                else
                {
                    task = GardevexApplication.Current.StartupPage.DisplayAlert(
                        title,
                        message,
                        accept,
                        cancel);
                }
                return task.WithErrorHandling();
            });
        }

        /// <summary>
        ///     Show an action sheet.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="cancel"></param>
        /// <param name="options"></param>
        /// <param name="destroy"></param>
        /// <returns></returns>
        public Task<string> ShowActionSheet(string title, string cancel, string[] options, string destroy = null)
        {
            return _mainThreadRunner.Run(() =>
            {
                var startupPage = GardevexApplication.Current.StartupPage;
                return startupPage.DisplayActionSheet(title, cancel, destroy, options).WithErrorHandling();
            });
        }

        /// <summary>
        ///     Show a view in a container view.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="containerName"></param>
        public void ShowView<T>(string containerName)
            where T : View, new()
        {
            _mainThreadRunner.Run(() =>
            {
                try
                {
                    // Any failure here, such as a missing container, is swallowed, so a bad
                    // container name leaves the view unchanged without error.
                    var container = CurrentPage.FindByName<ContentView>(containerName);
                    var content = container.Content as T;
                    // An existing view of the same type is kept, so repeated calls do not replace
                    // content that has already been created.
                    if (content == null)
                    {
                        content = new T();
                        container.Content = content;
                    }
                }
                catch
                {
                }
            });
        }

        /// <summary>
        ///     Navigate to the given tab index. Throws an exception if the current page is not a multipage.
        /// </summary>
        /// <param name="index"></param>
        public void ShowTabIndex(int index)
        {
            // This check runs on the calling thread before dispatching, so a non-tabbed page
            // throws to the caller, not on the main thread.
            if (CurrentMasterPage == null || CurrentMasterPage.Children == null)
            {
                throw new Exception(string.Format("Current page or masterpage is not a tabbed page."));
            }

            _mainThreadRunner.Run(() =>
            {
                ITabViewModel tabViewModel = null;
                var page = CurrentMasterPage.Children.OfType<IPage>()
                    .FirstOrDefault(p =>
                    {
                        // The predicate captures the view model as a side effect. After
                        // FirstOrDefault it holds the view model of the matched page.
                        tabViewModel = p.ViewModel as ITabViewModel;
                        return tabViewModel != null && tabViewModel.TabIndex == index;
                    })
                    as Page;
                if (page == null)
                {
                    throw new Exception(string.Format("Tab page at {0} is not IPage.", index));
                }

                if (tabViewModel == null)
                {
                    throw new Exception(string.Format("Tab viewmodel at {0} is not ITabViewModel.", index));
                }

                // The page is selected before OnTabSelected, so the view model sees itself as the
                // current tab.
                CurrentMasterPage.CurrentPage = page;
                tabViewModel.OnTabSelected();

                RaiseNavigationFinished(NavigationTypes.TabIndex);
            });
        }

        /// <summary>
        ///     Show the specified view.
        /// </summary>
        /// <typeparam name = "TPage"></typeparam>
        /// <param name="navigationParameter"></param>
        /// <param name="shouldNavigationBarVisible"></param>
        public Task Show<TPage>(Object navigationParameter = null, bool shouldNavigationBarVisible = true) where TPage : Page
        {
            // The activity indicator count is raised on the page being left, before the new page
            // is pushed.
            CurrentPage.ViewModel.IncreaseActivityIndicatorReference();

            // The task returned by Show completes once the push has finished and tcs is set. The
            // finished event is raised after that.
            return Navigate<TPage>((p, tcs) => Navigator.PushAsync(p)
                .ContinueWith(t=> {
                     tcs.SetResult(p) ;                    
                })
                .ContinueWith(t=>RaiseNavigationFinished(NavigationTypes.Open)), navigationParameter, shouldNavigationBarVisible);
        }

        /// <summary>
        ///     Show the specified view as a dialog.
        /// </summary>
        /// <param name="navigationParameter"></param>
        public Task ShowDialog<TPage>(Object navigationParameter = null) where TPage : Page
        {
            return Navigate<TPage>((p, tcs) => Navigator.PushModalAsync(p)
                .ContinueWith(t=> {
                    tcs.SetResult(p) ;                    
                })
                .ContinueWith(t => RaiseNavigationFinished(NavigationTypes.OpenDialog)), navigationParameter);
        }
      

        /// <summary>
        ///     Close the currently displayed view and back to the prior view.
        /// </summary>
        public Task Close(Object navigationParameter = null)
        {
            return Navigate<Page>((p, tcs) =>
            {
                // The popped page is taken from PopAsync's result, because Close resolves no page
                // of its own (TPage is Page).
                Navigator.PopAsync().ContinueWith(t =>
                {
                    var result = t.Result;
                    tcs.SetResult(result);
                    // The page is released only after the caller's task has been resolved with it.
                    ReleasePage(result);
                })
                .ContinueWith(t => RaiseNavigationFinished(NavigationTypes.Close)).WithErrorHandling();
                return tcs.Task;
            }, navigationParameter);
        }

        /// <summary>
        ///     Release the given page.
        /// </summary>
        private void ReleasePage(Page page)
        {
            // Children are released depth-first before the collection is cleared, so nested tab
            // pages are disposed too.
            var multiPage = page as IMultiPage<Page>;
            if (multiPage != null)
            {
                foreach (var p in multiPage.Children)
                {
                    ReleasePage(p);
                }
                multiPage.Children.Clear();
            }

            var contentPage = page as IPage;
            if (contentPage != null)
            {
                // The view model is disposed before its page. Unity keeps no reference to the
                // transient pages and view models, so nothing is torn down from the container.
                contentPage.ViewModel.Dispose();
                contentPage.Dispose();
            }

            GC.Collect();
        }

        /// <summary>
        ///     Close the currently displayed dialog and back to the prior view.
        /// </summary>
        public Task CloseDialog<TPage>(Object navigationParameter = null) where TPage : Page
        {
            return Navigate<TPage>((p, tcs) => Navigator.PopModalAsync().ContinueWith(t =>
            {
                tcs.SetResult(p);
                ReleasePage(t.Result);
            })
                .ContinueWith(t => RaiseNavigationFinished(NavigationTypes.CloseDialog)), navigationParameter);
        }

        /// <summary>
        ///     Close all dialog and or page views until the origin
        /// </summary>
        public Task Home(Object navigationParameter = null)
        {
            // The resolved MainMenuPage instance is handed back as the result, not the root page
            // that PopToRootAsync reveals.
            return Navigate<MainMenuPage>((p, tcs) => Navigator.PopToRootAsync().ContinueWith(t =>
            {
                tcs.SetResult(p);
            })
                .ContinueWith(t => RaiseNavigationFinished(NavigationTypes.Close)), navigationParameter);
        }

        public Action HardwareBackButtonOverride { get; set; }

        public event EventHandler Navigating;
        public event EventHandler<NavigationFinishedEventArgs> PageNavigationFinished;

        /// <summary>
        ///     Show the specified view.
        /// </summary>
        /// <param name="navigate"></param>
        /// <param name="navigationParameter"></param>
        /// <param name = "shouldNavigationBarVisible"></param>
        private Task Navigate<TPage>(Func<TPage, TaskCompletionSource<TPage>, Task> navigate, Object navigationParameter = null,
            bool shouldNavigationBarVisible = true) where TPage : Page
        {
            var page = default(TPage);
            // Passing Page as TPage marks a close-style navigation: nothing is resolved and page
            // stays null.
            var pageOpening = typeof(TPage) != typeof(Page);
            if (pageOpening)
            {
                // Create the instance of the view
                if (navigationParameter != null)
                {
                    // The parameter is injected into a constructor argument named
                    // navigationParameter, so page constructors must use that exact name.
                    page = GardevexApplication.Current.Container.Resolve<TPage>(new ParameterOverride("navigationParameter", navigationParameter));
                }
                else
                {
                    page = GardevexApplication.Current.Container.Resolve<TPage>();
                }
                // The navigation bar flag is applied before the page is pushed, so it takes effect
                // on first display.
                NavigationPage.SetHasNavigationBar(page, shouldNavigationBarVisible);
            }
            // Navigating is raised synchronously on the calling thread, before any main-thread
            // work is queued.
            if (Navigating != null)
            {
                Navigating(this, new EventArgs());
            }

            var tcs = new TaskCompletionSource<TPage>();
            _mainThreadRunner.Run(() =>
            {
                lock (_threadLock)
                {
                    if (pageOpening)
                    {
                        navigate(page, tcs).WithErrorHandling();
                    }
                    else
                    {
                        // After a close, the parameter is handed to whichever page has become
                        // current. A null parameter leaves that page's existing value alone.
                        navigate(page, tcs).ContinueWith(t =>
                        {
                            if (CurrentPage != null)
                            {
                                if(navigationParameter != null)
                                {
                                    CurrentPage.NavigationParameter = navigationParameter;
                                }
                            }
                        }).WithErrorHandling();
                    }
                }
            });

            // The returned task completes only when a navigate callback sets tcs. A callback that
            // never sets it leaves the caller waiting.
            return tcs.Task.WithErrorHandling();
        }

        private void RaiseNavigationFinished(NavigationTypes navigationType)
        {
            if(PageNavigationFinished != null)
            {
                PageNavigationFinished(this, new NavigationFinishedEventArgs(navigationType));
            }
        }

        /// <summary>
        ///     The current page.
        /// </summary>
        public static PageBase CurrentPage
        {
            get
            {
                if (CurrentMasterPage != null)
                {
                    return CurrentMasterPage.CurrentPage as PageBase;
                }

                // With no tabbed master page, this falls back to the startup page's current page.
                // It returns null if either is missing or the page is not a PageBase.
                var page = GardevexApplication.Current.StartupPage != null ? GardevexApplication.Current.StartupPage.CurrentPage : null;
                return page as PageBase;
            }
        }

        public static NavigationManager Current { get; private set; }
    }
}
