/*
 * Holds the navigation payload and the view model for a page that shows one text article.
 * Initialize awaits the base Initialize, then copies the title (upper-cased) and body out of
 * NavigationParameter into bindable properties and builds the close command. Each property setter
 * raises PropertyChanged only when the new value differs from the stored one.
 */
using System;
using Rank.Gardevex.Application.Core.Support;
using System.Windows.Input;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.Controls;

namespace Rank.Gardevex.Application.Core.Pages.Info.Controls.SimpleText
{
    /// <summary>
    /// Navigation payload for the article page: the row's title and the full body text.
    /// </summary>
    public class SimpleTextParameter
    {
        public SimpleTextParameter()
        {

        }

        public string Title { get; set; }
        public string Body { get; set; }
    }

    public class SimpleTextViewModel : ViewModelBase<SimpleTextParameter>
    {
        public SimpleTextViewModel()
        {
        }

        private string _title;
        private string _body;
        private ICommand _closeCommand;
        private string _closeIcon;

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                // Strings compare by value here, so assigning an equal title again raises no
                // PropertyChanged and the bound view is not refreshed.
                if (_title == value)
                {
                    return;
                }
                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        public string Body
        {
            get
            {
                return _body;
            }
            set
            {
                if (_body == value)
                {
                    return;
                }
                _body = value;
                RaisePropertyChanged("Body");
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return _closeCommand;
            }
            set
            {
                // ICommand compares by reference, so only a different command instance raises
                // PropertyChanged.
                if (_closeCommand == value)
                {
                    return;
                }
                _closeCommand = value;
                RaisePropertyChanged("CloseCommand");
            }
        }

        public string CloseIcon
        {
            get
            {
                return _closeIcon;
            }
            set
            {
                if (_closeIcon == value)
                {
                    return;
                }
                _closeIcon = value;
                RaisePropertyChanged("CloseIcon");
            }
        }

        /// <summary>
        /// Analytics name reported for every article opened from the info screens.
        /// </summary>
        protected override string ReadyAnalyticsReport
        {
            get
            {
                return "AnyChevronsArticles";
            }
        }

        public override async System.Threading.Tasks.Task Initialize(object navigationParameter)
        {
            // The base call is awaited before NavigationParameter is read below, so the parameter
            // is only used once base initialization has finished.
            await base.Initialize(navigationParameter);
            // The icon is a glyph constant from FontIcon rather than an image file name.
            CloseIcon = FontIcon.LeftArrow;
            // Title must be non-null; the page shows it in upper case.
            Title = NavigationParameter.Title.ToUpper();
            Body = NavigationParameter.Body;
            // Closing only pops this page, returning to the list it was opened from.
            CloseCommand = Do(async () =>
                {
                    await this.NavigationManager.Close();
                });
        }
    }
}
