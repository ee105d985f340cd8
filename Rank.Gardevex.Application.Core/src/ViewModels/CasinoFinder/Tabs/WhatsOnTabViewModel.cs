/*
 * View model for the casino finder's What's On tab. On initialization it loads the event
 * categories from the business service and sorts them by name. It also sets a flag that tells the
 * page when there are none. While the tab is subscribed, a selected-category message opens the
 * What's On page. That page gets the category and a summary of every casino in Root.AllCasinos,
 * keyed by casino number. The subscription is removed when the view model is destroyed. This tab's
 * casino filter accepts every casino.
 */
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.TabPages;
using Rank.Gardevex.Application.Core.Pages.WhatsOn;
using Rank.Gardevex.Application.Core.Pages.WhatsOn.Model;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Support;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Casino = Rank.Gardevex.Application.Core.Pages.WhatsOn.Model.Casino;
using EventCategory = Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model.EventCategory;
using WhatsOnEventCategory = Rank.Gardevex.Application.Core.Pages.WhatsOn.Model.EventCategory;
using EventCategoryData = Rank.API.Contracts.Data.EventCategory;

namespace Rank.Gardevex.Application.Core.ViewModels.CasinoFinder.Tabs
{
    public class WhatsOnTabViewModel : FinderTabViewModelBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EventCategory[] _AllCategories;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _NoCategoriesVisible;

        /// <summary>
        /// The fixed position of this tab, 1, among the finder tabs.
        /// </summary>
        public override int TabIndex
        {
            get { return 1; }
        }

        public EventCategory[] AllCategories
        {
            get { return _AllCategories; }
            // Unlike NoCategoriesVisible, this setter raises a change notification even when the
            // same array is assigned.
            set
            {
                _AllCategories = value;
                RaisePropertyChanged( "AllCategories" );
            }
        }

        public bool NoCategoriesVisible
        {
            get { return _NoCategoriesVisible; }
            set
            {
                if ( _NoCategoriesVisible == value ) return;
                _NoCategoriesVisible = value;
                RaisePropertyChanged( "NoCategoriesVisible" );
            }
        }

        protected override string ReadyAnalyticsReport
        {
            get { return "CasinosWhatsOnTabCategories"; }
        }

        public override async Task Initialize ( object navigationParameter )
        {
            // Categories load before base initialization runs, and the page title is set only
            // after both finish.
            await RunAsync( OnLoadCategories, true );
            await base.Initialize( navigationParameter );

            PageTitle = "CASINOS";
        }

        #region Subscription

        public override void OnSubScribe ()
        {
            base.OnSubScribe();

            // The casino dictionary is built when each message arrives, from Root.AllCasinos at
            // that moment. ToDictionary throws if two casinos share a Number.
            PubSub
                .SubScribe<EventCategorySelectedMessage>(
                    this,
                    message =>
                        NavigationManager.Show<WhatsOnPage>(
                            new WhatsOnParameter
                            {
                                EventCategory = new WhatsOnEventCategory
                                {
                                    Id = message.EventCategory.CategoryId,
                                    Name = message.EventCategory.CategoryName
                                },
                                Casinos =
                                    Root.AllCasinos.ToDictionary( c => c.Number,
                                                                 c =>
                                                                 new Casino
                                                                 {
                                                                     Name = c.SecondaryName,
                                                                     LimitedDistance = c.LimitedDistance,
                                                                     Distance = c.Distance
                                                                 } )
                            },
                            false ) );
        }

        public override void OnDestroy ()
        {
            base.OnDestroy();
            // Pairs with the subscription in OnSubScribe, so a destroyed view model stops handling
            // selected-category messages.
            PubSub.UnSubScribe<EventCategorySelectedMessage>( this );
        }

        #endregion

        #region Action

        private void OnLoadCategories ()
        {
            EventCategoryData[] eventCategoryDatas;

            try
            {
                // Blocks on the task with .Result. Any failure, including the AggregateException
                // that .Result throws, falls back to an empty array. A failed load then looks the
                // same as having no categories.
                eventCategoryDatas = BusinessService.GetEventCategories().Result;
            }
            catch
            {
                eventCategoryDatas = new EventCategoryData[ 0 ];
            }
            var categories =
                eventCategoryDatas.Select( c => EventCategory.FromData( PubSub, c ) );

            // Sorted by name; for example, categories named "Poker", "Bingo" and "Live Music" end
            // up in the order Bingo, Live Music, Poker.
            AllCategories = categories.OrderBy( c => c.CategoryName ).ToArray();
            // True only when the load returned no categories or failed, which lets the page show
            // its no-categories message.
            NoCategoriesVisible = !AllCategories.Any();
        }

        #endregion

        public override bool MatchCasino ( Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model.Casino casino )
        {
            // Every casino matches, so this tab filters out none of them.
            return true;
        }
    }
}
