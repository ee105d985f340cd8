/*
 * View model for the video page. Initialize sets a close icon and a command that closes the page
 * through the navigation manager. The screen is reported to analytics under the video's title.
 * Both properties raise change notifications only when the assigned value differs.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;

namespace Rank.Gardevex.Application.Core.Pages.Info.Controls.Video
{
    using System;

    public class VideoPageViewModel : ViewModelBase<VideoPageParameter>
    {
        private ICommand closeCommand;
	    private string closeIcon;

	    /// <summary>
	    /// A video titled "Intro" is reported as "VideoPage.Intro", the same name
	    /// InfoTabViewModelBase uses when a video is played from a tab.
	    /// </summary>
	    protected override string ReadyAnalyticsReport => String.Format("VideoPage.{0}", NavigationParameter.VideoTitle);

	    public ICommand CloseCommand
	    {
	        get { return closeCommand; }
	        set
	        {
                if(Equals(closeCommand, value))
                    return;
                closeCommand = value;
                RaisePropertyChanged(() => CloseCommand);
            }
	    }

        public string CloseIcon
        {
            get { return closeIcon; }
            set
            {
                if(string.Equals(closeIcon, value))
                    return;
                closeIcon = value;
                RaisePropertyChanged(() => CloseIcon);
            }
        }

	    public async override Task Initialize(object navigationParameter)
	    {
            await base.Initialize(navigationParameter);
	        CloseIcon = FontIcon.Close;
            CloseCommand = Do(() => NavigationManager.Close(), true);
        }
    }
}
