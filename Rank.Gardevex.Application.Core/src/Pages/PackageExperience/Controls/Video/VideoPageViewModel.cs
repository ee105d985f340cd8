/*
 * Backs the video page with a close icon, a close command and an analytics name.
 * VideoPageParameter carries what opening the page needs: the page reads Url and Orientation, and
 * this view model reads VideoTitle. Initialize must run before CloseIcon and CloseCommand are set.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.Services;

namespace Rank.Gardevex.Application.Core.Pages.PackageExperience.Controls.Video
{
    public class VideoPageViewModel : ViewModelBase<VideoPageParameter>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Windows.Input.ICommand _closeCommand;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _closeIcon;

        public VideoPageViewModel()
        {
        }

        /// <summary>
        /// Reads NavigationParameter, so a parameter must be set first; a title of Intro gives
        /// VideoPage.Intro.
        /// </summary>
        protected override string ReadyAnalyticsReport { get { return string.Format("VideoPage.{0}", NavigationParameter.VideoTitle); } }

        public ICommand CloseCommand
        {
            get
            {
                return this._closeCommand;
            }
            set
            {
                // Compares by reference, so assigning the same command instance raises no
                // notification.
                if (this._closeCommand == value)
                {
                    return;
                }
                this._closeCommand = value;
                this.RaisePropertyChanged("CloseCommand");
            }
        }

        public string CloseIcon
        {
            get
            {
                return this._closeIcon;
            }
            set
            {
                // Ordinal comparison, so only a differing icon string raises CloseIcon.
                if (string.Equals(this._closeIcon, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this._closeIcon = value;
                this.RaisePropertyChanged("CloseIcon");
            }
        }

        public override async Task Initialize(object navigationParameter)
        {
            await base.Initialize(navigationParameter);
            this.CloseIcon = FontIcon.Close;
            // Closing goes through Do with the same two flags as the simple text page's close
            // command.
            this.CloseCommand = Do(() => NavigationManager.Close(null), true, false);
        }
    }

    public class VideoPageParameter
    {
        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        /// <value>
        /// The orientation.
        /// </value>
        public Orientation Orientation { get; set; }

        /// <summary>
        /// Gets or sets the video title.
        /// </summary>
        /// <value>
        /// The video title.
        /// </value>
        public string VideoTitle { get; set; }
    }
}
