/*
 * Provides the help screen as two tabbed pages, a general one and an iOS one, both bound to
 * HelpViewModel, which builds its tabs on demand. While IsInitialized is false, attaching the view
 * model to its view adds the first-visit tab. Initialize then tags the user with "Help", defines
 * three segments and wires the menu command to close navigation. Choosing a segment runs its
 * Action: the first only switches to tab 0, while the other two add their tab page the first time
 * they are chosen and then show it, tracked by two flags.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Unity;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Help.TabPages;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Rank.API.Contracts.Data;
using GeneralItem = Rank.Gardevex.Application.Core.Pages.Info.Model.GeneralItem;

namespace Rank.Gardevex.Application.Core.Pages.Info.Help
{
    [ViewModelType(typeof(HelpViewModel))]
    public class HelpPage : TabbedPageBase
    {
        public HelpPage()
        {
        }
    }

    [ViewModelType(typeof(HelpViewModel))]
    public class HelpPageiOS : TabbedPageBaseiOS
    {
        public HelpPageiOS()
        {
        }
    }

    public class HelpViewModel : ViewModelBase, IMasterViewModel
    {
        /// <summary>
        /// Each flag is set to true only after its AddTab has completed, so later selections of
        /// that segment skip adding the page again.
        /// </summary>
        private bool _topFaqTabAdded;
        private bool _howToPlayTabAdded;
        /// <summary>
        /// Stays null until Initialize assigns it.
        /// </summary>
        private CancellableCommand _mainMenuCommand;
        private int _selectedSegmentIndex;
        private string _mainMenuLinkText;
        private IEnumerable<SegmentDefinition> _tabPageSegments;
        private Dictionary<InfoItems, GeneralItem[]> _infoContents;
        private string _promotionButtonImage;
        private CancellableCommand _promotionsCommand;

        /// <summary>
        /// Sets the default link text and button image. Unlike MainMenuCommand, the promotions
        /// command exists from construction, before Initialize runs.
        /// </summary>
        public HelpViewModel()
        {
            MainMenuLinkText = "Menu";
            PromotionButtonImage = "pushNotification.png";

            PromotionsCommand = Do(() => NavigationManager.Show<WebPromotion.WebPromotionInboxPage>(), true, true);
        }

        protected override string ReadyAnalyticsReport { get { return null; } }

        public CancellableCommand MainMenuCommand
        {
            get { return _mainMenuCommand; }
            set
            {
                // Equals returns early when the same command is assigned again, so bindings are
                // not notified when nothing changed.
                if (Equals(_mainMenuCommand, value)) return;
                _mainMenuCommand = value;
                RaisePropertyChanged();
            }
        }

        public int SelectedSegmentIndex
        {
            get { return _selectedSegmentIndex; }
            set
            {
                if (_selectedSegmentIndex == value) return;
                _selectedSegmentIndex = value;
                RaisePropertyChanged();
            }
        }

        public string MainMenuLinkText
        {
            get { return _mainMenuLinkText; }
            set
            {
                // The ordinal comparison is case-sensitive, so changing "Menu" to "menu" counts as
                // a change and raises a notification.
                if (String.Equals(_mainMenuLinkText, value, StringComparison.Ordinal)) return;
                _mainMenuLinkText = value;
                RaisePropertyChanged();
            }
        }

        public IEnumerable<SegmentDefinition> TabPageSegments
        {
            get { return _tabPageSegments; }
            set
            {
                // Arrays compare by reference, so each new segment array assigned by
                // SetupSegmentedControl raises a notification even when its contents match the old
                // one.
                if (Equals(_tabPageSegments, value)) return;
                _tabPageSegments = value;
                RaisePropertyChanged();
            }
        }

        public Dictionary<InfoItems, GeneralItem[]> InfoContents
        {
            get { return _infoContents; }
            set
            {
                if (Equals(_infoContents, value)) return;
                _infoContents = value;
                RaisePropertyChanged();
            }
        }

        public string PromotionButtonImage
        {
            get { return _promotionButtonImage; }
            set
            {
                if (String.Equals(_promotionButtonImage, value, StringComparison.Ordinal)) return;
                _promotionButtonImage = value;
                RaisePropertyChanged();
            }
        }

        public CancellableCommand PromotionsCommand
        {
            get { return _promotionsCommand; }
            set
            {
                if (Equals(_promotionsCommand, value)) return;
                _promotionsCommand = value;
                RaisePropertyChanged();
            }
        }

        public override void AttachedToView()
        {
            base.AttachedToView();
            // The first-visit tab is added only while IsInitialized is false. Segment 0 depends on
            // that tab already existing, because its action never adds a tab.
            if (!IsInitialized)
            {
                NavigationManager.AddTab<HelpViewModel, Help.TabPages.FirstVisitTabPage>(this);              
            }
        }

        public override async Task Initialize()
        {
            // Resolves IPromotionService from the application container at call time and tags the
            // user with "Help" before the segments are built.
            GardevexApplication.Current.Container.Resolve<IPromotionService>().AddTagsToUser("Help");
            SetupSegmentedControl();

            MainMenuCommand = Do(async () => await NavigationManager.Close(), true, false);
        }

        protected void SetupSegmentedControl()
        {
            var segments = new[]
            {
                new SegmentDefinition { Index = 0, Text = "First visit", Action = new Action(() => NavigationManager.ShowTabIndex(0))},
                new SegmentDefinition { Index = 1, Text = "Top FAQs", Action = async () =>
                    {
                        // For example, the first "Top FAQs" tap finds the flag false, awaits
                        // AddTab, sets the flag and shows tab 1. A second tap goes straight to
                        // ShowTabIndex(1).
                        if (!_topFaqTabAdded)
                        {
                            await NavigationManager.AddTab<HelpViewModel, TopFaqsTabPage>(this);
                            _topFaqTabAdded = true;
                        }

                        NavigationManager.ShowTabIndex(1);
                    }
                },
                new SegmentDefinition { Index = 2, Text = "How to play", Action = async () =>
                    {
                        if (!_howToPlayTabAdded)
                        {
                            await NavigationManager.AddTab<HelpViewModel, HowToPlayTabPage>(this);
                            _howToPlayTabAdded = true;
                        }

                        NavigationManager.ShowTabIndex(2);
                    }
                },
            };

            TabPageSegments = segments;
        }
    }
}
