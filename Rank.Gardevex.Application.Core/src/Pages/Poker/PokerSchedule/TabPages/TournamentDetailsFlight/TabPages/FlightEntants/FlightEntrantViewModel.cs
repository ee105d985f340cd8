/*
 * View model bound to FlightEntrantPage. Initialize awaits the base first and only then reads
 * NavigationParameter, copying the flight name, tournament and entrant list into bindable
 * properties. It also sets fixed strings for the close icon, the back link and the promotion
 * image, and builds the promotions and close commands. Each setter compares the new value with the
 * current one and raises a notification only on a real change. Strings are compared ordinally and
 * every other type with ==. Until Initialize has run, every property keeps its default: null, or
 * false for EntrantsAvaliable.
 */
using Rank.Gardevex.Application.Core.Pages.Poker;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages.FlightEntants;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using System;
using System.Threading.Tasks;
using Unity;
using Rank.API.Contracts;
using Xamarin.Forms.Maps;
using System.Collections.Generic;
using Rank.Gardevex.Application.Core.Pages.WebPromotion;
using Rank.Gardevex.Application.Core.Themes;
using Rank.API.Extended.Contracts;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages.FlightEntants
{
    public class FlightEntrantViewModel : ViewModelBase<FlightEntrantPageParameter>
    {
        #region Constructor

        public FlightEntrantViewModel()
            : base()
        {

        }

        #endregion #region Constructor

        #region Abstract Implementation

        /// <summary>
        /// Supplies the fixed report name for the base class's abstract member; it matches the
        /// page's class name.
        /// </summary>
        protected override string ReadyAnalyticsReport => "FlightEntrantPage";

        #endregion

        #region Bindings
        string pageTitle;
        public string PageTitle
        {
            get
            {
                return pageTitle;
            }
            set
            {
                // The comparison is ordinal, so two strings that differ only in case still count
                // as a change, and null replaced by null raises nothing.
                if (string.Equals(pageTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                pageTitle = value;
                RaisePropertyChanged(nameof(PageTitle));
            }
        }
        string closeIcon;
        public string CloseIcon
        {
            get
            {
                return closeIcon;
            }
            set
            {
                if (string.Equals(closeIcon, value, StringComparison.Ordinal))
                {
                    return;
                }

                closeIcon = value;
                RaisePropertyChanged(nameof(CloseIcon));
            }
        }
        string mainMenuLinkText;
        public string MainMenuLinkText
        {
            get
            {
                return mainMenuLinkText;
            }
            set
            {
                if (string.Equals(mainMenuLinkText, value, StringComparison.Ordinal))
                {
                    return;
                }

                mainMenuLinkText = value;
                RaisePropertyChanged(nameof(MainMenuLinkText));
            }
        }
        string promotionButtonImage;
        public string PromotionButtonImage
        {
            get
            {
                return promotionButtonImage;
            }
            set
            {
                if (string.Equals(promotionButtonImage, value, StringComparison.Ordinal))
                {
                    return;
                }

                promotionButtonImage = value;
                RaisePropertyChanged(nameof(PromotionButtonImage));
            }
        }

        CancellableCommand promotionsCommand;
        public CancellableCommand PromotionsCommand
        {
            get
            {
                return promotionsCommand;
            }
            set
            {
                // Commands are compared by reference, so a newly built command raises a
                // notification even if it does the same thing.
                if (promotionsCommand == value)
                {
                    return;
                }

                promotionsCommand = value;
                RaisePropertyChanged(nameof(PromotionsCommand));
            }
        }

        CancellableCommand closeCommand;
        public CancellableCommand CloseCommand
        {
            get
            {
                return closeCommand;
            }
            // Only this class can assign the close command, which it does in Initialize.
            private set
            {
                if (closeCommand == value)
                {
                    return;
                }

                closeCommand = value;
                RaisePropertyChanged(nameof(CloseCommand));
            }
        }

        Tournament currentTournament;
        public Tournament CurrentTournament
        {
            get
            {
                return currentTournament;
            }
            set
            {
                // Without an overloaded == on Tournament this is a reference check, so a different
                // object with the same data still notifies.
                if (currentTournament == value)
                {
                    return;
                }

                currentTournament = value;
                RaisePropertyChanged(nameof(CurrentTournament));
            }
        }

        List<TournamentEntrant> currentFlightEntrants;
        public List<TournamentEntrant> CurrentFlightEntrants
        {
            get
            {
                return currentFlightEntrants;
            }
            set
            {
                // The check is by reference: adding or removing items in the same list raises
                // nothing, and only assigning another list notifies.
                if (currentFlightEntrants == value)
                {
                    return;
                }

                currentFlightEntrants = value;
                RaisePropertyChanged(nameof(CurrentFlightEntrants));
            }
        }

        bool entrantsAvaliable;
        public bool EntrantsAvaliable
        {
            get
            {
                return entrantsAvaliable;
            }
            set
            {
                if (entrantsAvaliable == value)
                {
                    return;
                }

                entrantsAvaliable = value;
                RaisePropertyChanged(nameof(EntrantsAvaliable));
            }
        }
        #endregion #region Bindings

        #region Lifecycle



        public override async Task Initialize(object navigationParameter)
        {
            await base.Initialize(navigationParameter);

            // The title shown is the flight name, not the tournament name.
            PageTitle = NavigationParameter.FlightName;
            CloseIcon = FontIcon.Close;
            MainMenuLinkText = "Back";
            // This is set to true whatever the entrant list holds, including an empty or null
            // list.
            EntrantsAvaliable = true;
            CurrentTournament = NavigationParameter.currentTournament;
            // The list reference is shared with the navigation parameter, not copied, so changes
            // made through either one are seen by both.
            CurrentFlightEntrants = NavigationParameter.currentFlightEntrants;
            PromotionButtonImage = "pushNotification.png";

            // Both commands are created here, so before Initialize a bound button has no command.
            // This one opens the promotions inbox through NavigationManager.
            PromotionsCommand = Do(() => NavigationManager.Show<WebPromotionInboxPage>(), true, true);

            // Closing goes through NavigationManager, which closes this page.
            CloseCommand = Do(() => NavigationManager.Close(), true);

            // Unity's Resolve throws if IPromotionService has no registration, which would fault
            // the Initialize task.
            var promotionsService = GardevexApplication.Current.Container.Resolve<IPromotionService>();
        }

        #endregion #region Lifecycle
        /// <summary>
        /// This override adds nothing of its own and only calls the base subscription.
        /// </summary>
        public override void OnSubScribe()
        {
           

            base.OnSubScribe();
        }
    }
}
