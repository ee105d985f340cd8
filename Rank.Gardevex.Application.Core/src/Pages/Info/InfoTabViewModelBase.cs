/*
 * Base for info tabs that receives its connectivity service through Unity property injection.
 * While subscribed, it reports an analytics screen view each time a VideoPlayedMessage arrives.
 * The subscription is made in OnSubScribe and removed in OnDestroy, so the handler stops once the
 * tab is destroyed.
 */
using System;
using Unity;
using Rank.Gardevex.Application.Core.Pages.Info;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.ViewModels;

namespace Rank.Gardevex.Application.Core.Pages.Info
{
    public abstract class InfoTabViewModelBase<TMasterViewModel>
        : TabViewModelBase<TMasterViewModel> where TMasterViewModel:ViewModelBase, IMasterViewModel
    {
        private IConnectivityService connectivityService;
        
        protected InfoTabViewModelBase()
        {
        }
        
        [Dependency]
        public IConnectivityService ConnectivityService
        {
            get { return connectivityService; }
            set
            {
                if(connectivityService == value)
                    return;
                connectivityService = value;
                RaisePropertyChanged("ConnectivityService");
            }
        }

        public override void OnSubScribe()
        {
            base.OnSubScribe();
            // A played video titled "Intro" is reported as "VideoPage.Intro", matching
            // VideoPageViewModel's report name.
            PubSub.SubScribe<VideoPlayedMessage>(this, message => ReportAnalyticsScreenView(String.Format("VideoPage.{0}", message.VideoItem.Title)));
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            PubSub.UnSubScribe<VideoPlayedMessage>(this);
        }
    }
}
