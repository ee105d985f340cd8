/*
 * Provides a tabbed page base that carries the per-page services the application expects: a
 * logger, a navigation parameter, a PageService bound to the page at construction, and an injected
 * theme and configuration. Each property calls Xamarin.Forms' OnPropertyChanged only when a
 * different reference is assigned. Disposal releases nothing directly; it queues the Destroying
 * event onto the main thread. Initialize and DelayedInitialize are empty virtual hooks for
 * subclasses, and the explicit IMultiPage members forward to TabbedPage's own current page and
 * children.
 */
using MetroLog;
using Rank.Gardevex.Application.Core.ViewModels;
using System;
using System.Collections.Generic;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using Rank.Gardevex.Application.Core.Services;
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Themes;
using Device = Xamarin.Forms.Device;

namespace Rank.Gardevex.Application.Core.Pages
{
    /// <summary>
    ///     iOS TabbedPage Base Class which all Portable TabbedPage instances should inherit
    /// </summary>
    public class TabbedPageBaseiOS : TabbedPage, IPage, IMultiPage<Page>, IDisposable
    {
        private ILogger logger;
        private object navigationParameter;
        private PageService pageService;
        private ITheme theme;
        private IApplicationConfiguration configuration;

        /// <summary>
        /// Protected, so only subclasses construct it. The PageService is created and handed this
        /// page before any subclass constructor body runs.
        /// </summary>
        protected TabbedPageBaseiOS()
        {
            this.PageService = new PageService();
            this.PageService.Construct(this);
        }

        public event EventHandler Destroying;

        /// <summary>
        /// Returns at once, and subscribers are notified later on the main thread. Nothing is
        /// queued when Destroying has no subscribers at the moment Dispose is called.
        /// </summary>
        public void Dispose()
        {
            var handler = this.Destroying;
            if (handler != null)
            {
                Device.BeginInvokeOnMainThread(
                    () =>
                    {
                        // Guard against the possibility that a subscriber has become null on the synchronised context.
                        if (this.Destroying != null)
                        {
                            this.Destroying(this, new EventArgs());
                        }
                    });
            }
        }

        public ILogger Logger
        {
            get { return this.logger; }
            set
            {
                if (this.logger == value)
                {
                    return;
                }

                this.logger = value;
                this.OnPropertyChanged("Logger");
            }
        }

        public object NavigationParameter
        {
            get { return this.navigationParameter; }
            set
            {
                // Reference comparison: an equal but distinct boxed value, such as a second boxed
                // 5, still counts as a change and raises a notification.
                if (this.navigationParameter == value) return;

                this.navigationParameter = value;
                this.OnPropertyChanged("NavigationParameter");
            }
        }

        public void InitializeSubscribe()
        {
        }

        public PageService PageService
        {
            get { return this.pageService; }
            set
            {
                if (this.pageService == value)
                {
                    return;
                }

                this.pageService = value;
                this.OnPropertyChanged("PageService");
            }
        }

        /// <summary>
        /// Unity sets this property and Configuration by property injection after construction, so
        /// both are null inside any constructor.
        /// </summary>
        [Dependency]
        public ITheme Theme
        {
            get { return this.theme; }
            set
            {
                if (this.theme == value)
                {
                    return;
                }

                this.theme = value;
                this.OnPropertyChanged("Theme");
            }
        }

        [Dependency]
        public IApplicationConfiguration Configuration
        {
            get { return this.configuration; }
            set
            {
                if (this.configuration == value)
                {
                    return;
                }

                this.configuration = value;
                this.OnPropertyChanged("Configuration");
            }
        }

        public virtual void Initialize()
        { 
        }

        public virtual void DelayedInitialize()
        {

        }

        /// <summary>
        /// Returns null for every item, so this class produces no page from an item.
        /// </summary>
        protected override Page CreateDefault(object item)
        {
            return null;
        }

        /// <summary>
        /// Casts BindingContext directly: a null context gives null, but any context that is not a
        /// ViewModelBase throws InvalidCastException.
        /// </summary>
        public ViewModelBase ViewModel
        {
            get { return (ViewModelBase)this.BindingContext; }
        }

        Page IMultiPage<Page>.CurrentPage
        {
            get
            {
                return this.CurrentPage;
            }

            set
            {
                this.CurrentPage = value;
            }
        }

        IList<Page> IMultiPage<Page>.Children
        {
            get
            {
                return this.Children;
            }
        }
    }
}
