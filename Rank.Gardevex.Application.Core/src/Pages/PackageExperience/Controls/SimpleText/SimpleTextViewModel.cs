using System.Threading.Tasks;
using System.Windows.Input;

using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.Pages.PackageExperience.Controls;

namespace Rank.Gardevex.Application.Core.Pages.PackageExperience.Controls.SimpleText
{
    /// <summary>
    /// View model for the simple text page.
    /// </summary>
    public class SimpleTextViewModel : ViewModelBase<SimpleTextParameter>
    {
        /// <summary>
        /// Each setter below raises PropertyChanged only when the value really changes, so repeated
        /// assignments cause no rebinding.
        /// </summary>
        private string title;
        private string body;
        private ICommand closeCommand;
        private string closeIcon;

        public SimpleTextViewModel()
        {
        }

        /// <summary>
        /// The title of the page
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                // string.Equals treats two nulls as equal, so setting null over null is ignored.
                if (string.Equals(this.title, value))
                {
                    return;
                }

                this.title = value;
                this.RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// Main text of this page.
        /// </summary>
        public string Body
        {
            get
            {
                return this.body;
            }
            set
            {
                if (string.Equals(this.body, value))
                {
                    return;
                }

                this.body = value;
                this.RaisePropertyChanged("Body");
            }
        }

        /// <summary>
        /// The close icon command
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return this.closeCommand;
            }
            set
            {
                // Compared by reference; a new command object raises a change even if it behaves
                // the same.
                if (this.closeCommand == value)
                {
                    return;
                }

                this.closeCommand = value;
                this.RaisePropertyChanged("CloseCommand");
            }
        }

        /// <summary>
        /// Gets the close icon.
        /// </summary>
        public string CloseIcon
        {
            get
            {
                return this.closeIcon;
            }
            set
            {
                if (string.Equals(this.closeIcon, value))
                {
                    return;
                }
                else
                {
                    this.closeIcon = value;
                    this.RaisePropertyChanged("CloseIcon");
                }
            }
        }

        /// <summary>
        /// Gets the ready analytics report to analytic services.
        /// ie. report full articles / chevrons
        /// </summary>
        protected override string ReadyAnalyticsReport
        {
            get
            {
                // The name reported to analytics when this page becomes ready.
                return "AnyChevronsArticles";
            }
        }

        /// <summary>
        /// Initialises the specified navigation parameter.
        /// </summary>
        /// <param name="navigationParameter">The navigation parameter.</param>
        public override async Task Initialize(object navigationParameter)
        {
            // The base call must come first because it sets NavigationParameter, which the lines
            // below read.
            await base.Initialize(navigationParameter);
            this.CloseIcon = FontIcon.LeftArrow;

            // ToUpper throws if the parameter's Title is null; the page shows the title
            // upper-cased while Body stays as given.
            this.Title = this.NavigationParameter.Title.ToUpper();
            this.Body = this.NavigationParameter.Body;

            // Closing is wrapped by Do, which manages the activity indicator.
            this.CloseCommand = this.Do(()=> this.NavigationManager.Close(), true, false);
        }
    }
}
