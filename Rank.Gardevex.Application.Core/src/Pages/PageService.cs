using System.Reflection;
using Rank.Gardevex.Application.Core.Support;
using Unity;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages
{
    /// <summary>
    /// The lifecycle every page shares: the view model named by [ViewModelType] becomes the
    /// binding context when the page is built; on first appearance the page and its view model
    /// are initialized; every appearance reaches the view model.
    /// </summary>
    public class PageService
    {
        private Page _page;
        private bool _initialized;

        public void Construct(Page page)
        {
            _page = page;

            var attribute = page.GetType().GetTypeInfo().GetCustomAttribute<ViewModelTypeAttribute>();
            if (attribute != null)
            {
                page.BindingContext = GardevexApplication.Current.Container.Resolve(attribute.ViewModelType);
            }

            page.Appearing += (sender, args) =>
            {
                Initialize();

                var viewModel = ((IPage)_page).ViewModel;
                if (viewModel != null)
                {
                    viewModel.OnAppear();
                }
            };

            // The page being left holds an activity indicator reference taken by
            // NavigationManager.Show; the navigation is over once the page has gone.
            page.Disappearing += (sender, args) =>
            {
                var viewModel = ((IPage)_page).ViewModel;
                if (viewModel != null)
                {
                    viewModel.DecreaseActivityIndicatorReference();
                }
            };
        }

        /// <summary>
        /// Runs once, on first appearance or when a platform needs the page's content earlier.
        /// </summary>
        public void Initialize()
        {
            if (_initialized)
            {
                return;
            }

            _initialized = true;

            var page = (IPage)_page;
            page.Initialize();
            page.InitializeSubscribe();

            if (page.ViewModel != null)
            {
                page.ViewModel.AttachedToView();
                page.ViewModel.Setup(page.NavigationParameter);
            }
        }
    }
}
