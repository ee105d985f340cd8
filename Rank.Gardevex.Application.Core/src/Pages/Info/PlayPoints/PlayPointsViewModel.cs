/*
 * Drives the PlayPoints tabbed screen. It exposes bindable texts, images, commands and a
 * three-entry segment list. On attach before initialization it adds the How it works tab, and
 * Initialize builds the segments and the close command. The FAQs and T&C's tabs are added only the
 * first time their segment is chosen, tracked by two flags, and each segment then shows its tab by
 * index.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rank.API.Contracts.Data;
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Rank.Gardevex.Application.Core.Pages.Info.PlayPoints.TabPages;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using GeneralItem = Rank.Gardevex.Application.Core.Pages.Info.Model.GeneralItem;


namespace Rank.Gardevex.Application.Core.Pages.Info.PlayPoints
{
    public class PlayPointsViewModel : ViewModelBase<PlaypointPageParameters>, IMasterViewModel
    {
        #region Properties

        /// <summary>
        /// Set once the FAQs tab has been added, so later taps only switch to it.
        /// </summary>
        private bool _faqTabAdded = false;
        /// <summary>
        /// Same as the FAQs flag, but for the T&amp;C's tab.
        /// </summary>
        private bool _tcTabAdded = false;

        public PlayPointsViewModel()
        {
            MainMenuLinkText = "Menu";

            PromotionButtonImage = "pushNotification.png";

            // Opens the web promotion inbox page.
            PromotionsCommand = Do(() =>
            {
                return NavigationManager.Show<WebPromotion.WebPromotionInboxPage>();
            });
        }

        /// <summary>
        /// Returns null, unlike the tab view models, which each give a report name.
        /// </summary>
        protected override string ReadyAnalyticsReport => null;

        /// <summary>
        /// Static, so one value is shared by every instance and outlives a single screen.
        /// </summary>
        public static MembershipNumber membershipNumber { get; set; }

        /// <summary>
        /// Static like membershipNumber, so one balance is shared across instances.
        /// </summary>
        public static int balance { get; set; } 

        private CancellableCommand _mainMenuCommand;
        public CancellableCommand MainMenuCommand
        {
            get { return _mainMenuCommand; }
            set
            {
                // Assigning the same command again raises no change notification.
                if (_mainMenuCommand == value) return;

                _mainMenuCommand = value;
                RaisePropertyChanged(nameof(MainMenuCommand));
            }
        }

        private int _selectedSegmentIndex;
        public int SelectedSegmentIndex
        {
            get { return _selectedSegmentIndex; }
            set
            {
                // Setting the same index again raises no change notification.
                if (_selectedSegmentIndex == value) return;

                _selectedSegmentIndex = value;
                RaisePropertyChanged(nameof(SelectedSegmentIndex));
            }
        }

        private string _mainMenuLinkText;
        public string MainMenuLinkText
        {
            get { return _mainMenuLinkText; }
            set
            {
                // The comparison ignores case, so changing only the case (e.g. "menu" to "Menu")
                // keeps the old text and raises nothing.
                if (string.Equals(_mainMenuLinkText, value, StringComparison.OrdinalIgnoreCase)) return;
                
                _mainMenuLinkText = value;
                RaisePropertyChanged(nameof(MainMenuLinkText));
            }
        }
        
        private IEnumerable<SegmentDefinition> _tabPageSegments;
        public IEnumerable<SegmentDefinition> TabPageSegments
        {
            get { return _tabPageSegments; }

            set {

                // This compares references, so a new sequence with equal items still raises a
                // change.
                if (_tabPageSegments == value) return;

                _tabPageSegments = value;
                RaisePropertyChanged(nameof(TabPageSegments));
            }
        }

        private Dictionary<InfoItems, GeneralItem[]> _contents;
        public Dictionary<InfoItems, GeneralItem[]> InfoContents
        {
            get { return _contents; }

            set
            {
                // This compares dictionary references, not contents.
                if (_contents == value) return;

                _contents = value;
                RaisePropertyChanged(nameof(InfoContents));
            }
        }

        private string _promotionButtonImage;
        public string PromotionButtonImage
        {
            get { return _promotionButtonImage; }

            set
            {
                // The comparison ignores case, so changing only the case of an image name keeps
                // the old value.
                if (string.Equals(_promotionButtonImage, value, StringComparison.OrdinalIgnoreCase)) return;

                _promotionButtonImage = value;
                RaisePropertyChanged(nameof(PromotionButtonImage));
            }
        }

        private CancellableCommand _promotionsCommand;

        public CancellableCommand PromotionsCommand
        {
            get { return _promotionsCommand; }

            set
            {
                if (_promotionsCommand == value) return;

                _promotionsCommand = value;
                RaisePropertyChanged(nameof(PromotionsCommand));
            }
        }

        #endregion

        #region Life Cycle

        /// <summary>
        /// The base runs first. The first tab is added only while IsInitialized is false, so later
        /// attaches do not add it again.
        /// </summary>
        public override void AttachedToView()
        {
            base.AttachedToView();

            if (!IsInitialized)
            {
                NavigationManager.AddTab<PlayPointsViewModel, HowItWorksTabPage>(this);
            }
        }

        /// <summary>
        /// There is nothing to await here, so the body runs synchronously.
        /// </summary>
        public override async Task Initialize()
        {
            // The segments are built before the close command is assigned.
            SetupSegmentedControl();

            // This command closes the screen.
            MainMenuCommand = Do(() => NavigationManager.Close());
        }
        #endregion

        #region Logic

        /// <summary>
        /// Builds three segments, indexed 0 to 2, each with an Action that switches tabs. Only
        /// segments 1 and 2 add their tab page on first use.
        /// </summary>
        protected void SetupSegmentedControl()
        {
            #region Segmentation hub

            TabPageSegments = new[]
            {
                new SegmentDefinition()
                {
                    // Index 0 only switches tab, because the How it works tab is added in
                    // AttachedToView.
                    Index = 0,
                    Text = "How it works",
                    Action = () =>
                    {
                        NavigationManager.ShowTabIndex(0);
                    }
                },
                new SegmentDefinition()
                {
                    Index = 1,
                    Text = "FAQs",
                    Action = async () =>
                    {
                        // The tab is added on the first tap only. The flag is set after the await
                        // finishes, and the tab is then shown.
                        if (!_faqTabAdded)
                        {
                            await NavigationManager.AddTab<PlayPointsViewModel, FaqsTabPage>(this);
                            _faqTabAdded = true;
                        }

                        NavigationManager.ShowTabIndex(1);
                    }
                },
                new SegmentDefinition()
                {
                    Index = 2,
                    Text = "T&C's",
                    Action = async () =>
                    {
                        // The T&C's tab is added lazily, in the same way as FAQs.
                        if (!_tcTabAdded)
                        {
                            await NavigationManager.AddTab<PlayPointsViewModel, TCTabPage>(this);
                            _tcTabAdded = true;
                        }

                        NavigationManager.ShowTabIndex(2);
                    }
                }
            };

            #endregion
        }

        #endregion
    }
}
