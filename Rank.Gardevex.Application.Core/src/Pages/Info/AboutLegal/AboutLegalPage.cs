/*
 * Defines the About/Legal tabbed page in a shared and an iOS variant, both tied to
 * AboutLegalViewModel, along with that view model. The constructor wires the promotions button,
 * the menu link text and a command that hands URLs to the platform provider to open outside the
 * app. AttachedToView adds the Legal tab only while the view model is not yet initialized.
 * Initialize builds the two segment definitions and the main menu command. The About tab is added
 * lazily the first time its segment action runs, and both segments then switch tabs by index
 * through NavigationManager.
 */
using System;
using System.Collections.Generic;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Controls;
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Themes;
using Rank.API.Contracts.Data;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Rank.Gardevex.Application.Core.Pages.Info.AboutLegal.TabPages;

namespace Rank.Gardevex.Application.Core.Pages.Info.AboutLegal
{
    /// <summary>
    /// Both page classes have empty constructors, and the attribute is what links each of them to
    /// its view model.
    /// </summary>
    [ViewModelType(typeof(AboutLegalViewModel))]
    public class AboutLegalPage : TabbedPageBase
    {
        public AboutLegalPage()
        {
            
        }
    }

    [ViewModelType(typeof(AboutLegalViewModel))]
    public class AboutLegalPageiOS : TabbedPageBaseiOS
    {
        public AboutLegalPageiOS()
        {
           
        }
    }


    public class AboutLegalViewModel : ViewModelBase, IMasterViewModel
    {
        /// <summary>
        /// Becomes true after the About tab has been added, so later taps on the About segment only
        /// switch tabs.
        /// </summary>
        private bool _aboutTabAdded = false;
        /// <summary>
        /// Assigned in Initialize, not in the constructor, so it stays null until Initialize runs.
        /// </summary>
        private CancellableCommand _mainMenuCommand;
        private Command<string> _openExternalUrlCommand;
        private int _selectedSegmentIndex;
        private string _mainMenuLinkText;
        private IEnumerable<SegmentDefinition> _tabPageSegments;
        private Dictionary<API.Contracts.Data.InfoItems, Model.GeneralItem[]> _infoContents;
        private string _promotionsButtonImage;
        private CancellableCommand _promotionsCommand;

        public AboutLegalViewModel()
        {
            PromotionButtonImage = "pushNotification.png";

            // The resulting command awaits showing the promotion inbox page.
            PromotionsCommand = Do(async () =>
                {
                    await NavigationManager.Show<WebPromotion.WebPromotionInboxPage>();
                },
                true,
                true);

            // Stored in _mainMenuLinkText; the field is shared with nothing else.
            MainMenuLinkText = "Menu";

            // The command parameter is the URL string, passed unchanged to the platform provider.
            OpenExternalUrlCommand = new Command<string>(url =>
            {
                GardevexApplication.Current.PlatformSpecificProvider.OpenUrlExternal(url);
            });
        }

        /// <summary>
        /// Every property here follows the same pattern: an equal value returns early with no
        /// notification, and otherwise the property raises a change under a literal name, which
        /// must match the property name for bindings to update.
        /// </summary>
        public CancellableCommand MainMenuCommand
        {
            get
            {
                return _mainMenuCommand;
            }
            set
            {
                if (_mainMenuCommand == value)
                {
                    return;
                }
                _mainMenuCommand = value;
                RaisePropertyChanged("MainMenuCommand");
            }
        }

        public Command<string> OpenExternalUrlCommand
        {
            get
            {
                return _openExternalUrlCommand;
            }
            set
            {
                if (_openExternalUrlCommand == value)
                {
                    return;
                }
                _openExternalUrlCommand = value;
                RaisePropertyChanged("OpenExternalUrlCommand");
            }
        }

        public int SelectedSegmentIndex
        {
            get
            {
                return _selectedSegmentIndex;
            }
            set
            {
                if (_selectedSegmentIndex == value)
                {
                    return;
                }
                _selectedSegmentIndex = value;
                RaisePropertyChanged("SelectedSegmentIndex");
            }
        }

        /// <summary>
        /// Reads and writes _mainMenuLinkText, which holds the menu link text.
        /// </summary>
        public string MainMenuLinkText
        {
            get
            {
                return _mainMenuLinkText;
            }
            set
            {
                if (_mainMenuLinkText == value)
                {
                    return;
                }
                _mainMenuLinkText = value;
                RaisePropertyChanged("MainMenuLinkText");
            }
        }

        public IEnumerable<SegmentDefinition> TabPageSegments
        {
            get
            {
                return _tabPageSegments;
            }
            set
            {
                if (_tabPageSegments == value)
                {
                    return;
                }
                _tabPageSegments = value;
                RaisePropertyChanged("TabPageSegments");
            }
        }

        public Dictionary<API.Contracts.Data.InfoItems, Model.GeneralItem[]> InfoContents
        {
            get
            {
                return _infoContents;
            }
            set
            {
                if (_infoContents == value)
                {
                    return;
                }
                _infoContents = value;
                RaisePropertyChanged("InfoContents");
            }
        }

        /// <summary>
        /// Backed by _promotionsButtonImage but notified as PromotionButtonImage.
        /// </summary>
        public string PromotionButtonImage
        {
            get
            {
                return _promotionsButtonImage;
            }
            set
            {
                if (_promotionsButtonImage == value)
                {
                    return;
                }
                _promotionsButtonImage = value;
                RaisePropertyChanged("PromotionButtonImage");
            }
        }

        public CancellableCommand PromotionsCommand
        {
            get
            {
                return _promotionsCommand;
            }
            set
            {
                if (_promotionsCommand == value)
                {
                    return;
                }
                _promotionsCommand = value;
                RaisePropertyChanged("PromotionsCommand");
            }
        }

        /// <summary>
        /// Returns null instead of a report name, unlike the tab view models that return one.
        /// </summary>
        protected override string ReadyAnalyticsReport
        {
            get
            {
                return null;
            }
        }

		/// <summary>
		/// The base implementation runs first, and the Legal tab is added only while IsInitialized
		/// is false.
		/// </summary>
		public override void AttachedToView()
		{
			base.AttachedToView ();

            if (!IsInitialized)
            {
                this.NavigationManager.AddTab<AboutLegalViewModel, LegalTabPage>(this);
            }
		}

        public override async Task Initialize()
        {
            // Segments are set up before the commands, so TabPageSegments is populated by the time
            // the main menu command exists.
            SetupSegmentedControl();

            MainMenuCommand = Do(() =>
                {
                    this.NavigationManager.Close();
                },
                true,
                true);

            // This assignment replaces the command built just above, so the bound MainMenuCommand
            // is the one that awaits Close.
            MainMenuCommand = Do(async () =>
            {
                await this.NavigationManager.Close();
            });
        }

        /// <summary>
        /// Each segment's Index matches the tab index its action shows.
        /// </summary>
        protected void SetupSegmentedControl()
        {
            TabPageSegments = new SegmentDefinition[]
                {
                    new SegmentDefinition()
                    {
                        Index = 0,
                        Text = "About",
                        Action = async () =>
                            {
                                if (!_aboutTabAdded)
                                {
                                    await this.NavigationManager.AddTab<AboutLegalViewModel, AboutTabPage>(this);
                                    // The flag is set only after AddTab completes.
                                    _aboutTabAdded = true;
                                }
                                // Runs on every tap, whether or not the tab was just added.
                                this.NavigationManager.ShowTabIndex(0);
                            }
                    },
                    new SegmentDefinition()
                    {
                        Index = 1,
                        Text = "Legal",
                        Action = () =>
                            {
                                this.NavigationManager.ShowTabIndex(1);
                            }
                    }
                };
        }
    }
}
