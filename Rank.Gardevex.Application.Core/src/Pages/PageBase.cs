using MetroLog;
using Rank.Gardevex.Application.Core.ViewModels;
using System;
using System.Collections.Generic;
using Rank.Gardevex.Application.Core.Services;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace Rank.Gardevex.Application.Core.Pages
{
    /// <summary>
    ///     ContentPage Base Class which all Portable pages should inherit
    /// </summary>
    public class PageBase : ContentPage, IPage, IDisposable
    {
        /// <summary>
        /// Page types that have already shown the "cached data" warning.
        /// </summary>
        public static readonly ICollection<Type> ServerErrorPresented = new HashSet<Type>();

        private ILogger logger;
        private object navigationParameter;
        private IPubSub pubSub;

        /// <summary>
        /// The view model is created and bound here, before the derived constructor stores the
        /// navigation parameter and before Unity injects PubSub.
        /// </summary>
        protected PageBase()
        {
            this.PageService = new PageService();
            this.PageService.Construct(this);
        }

        /// <summary>
        /// Raised on the main thread after Dispose returns, never synchronously inside Dispose.
        /// </summary>
        public event EventHandler Destroying;

        /// <summary>
        /// Only notifies subscribers; no resources are released here.
        /// </summary>
        public void Dispose()
        {
            var handler = this.Destroying;
            if (handler != null)
            {
                Device.BeginInvokeOnMainThread(
                    () =>
                    {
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
                if (this.navigationParameter == value) return;

                this.navigationParameter = value;
                this.OnPropertyChanged("NavigationParameter");
            }
        }

        public PageService PageService { get; private set; }

        [Unity.Dependency]
        public IPubSub PubSub
        {
            get { return this.pubSub; }
            set
            {
                if (this.pubSub == value)
                {
                    return;
                }

                this.pubSub = value;
                this.OnPropertyChanged("PubSub");
            }
        }

        /// <summary>
        /// Called once, on first appearance, before the view model is set up.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Called once, after Initialize, to subscribe to published messages.
        /// </summary>
        public virtual void InitializeSubscribe()
        {
        }

        public virtual IEnumerable<Orientation> SupportedOrientations
        {
            get { return new[] { Orientation.Portrait }; }
        }

        public ViewModelBase ViewModel
        {
            get { return (ViewModelBase)this.BindingContext; }
        }
    }
}
