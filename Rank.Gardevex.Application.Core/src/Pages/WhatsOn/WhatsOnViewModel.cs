/*
 * Drives a screen that lists one category's events grouped by casino. Initialize reads the
 * category and the casino lookup from the navigation parameter, fetches the events, wraps each one
 * with Event.FromData and attaches its casino. It then builds the sorted Casinos array and sets
 * NoEventsVisible when that array is empty. Selecting an event publishes EventSelectedMessage,
 * which the subscription made in OnSubScribe turns into navigation to the detail page; OnDestroy
 * removes that subscription.
 */
using System;
using System.Linq;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Pages.WhatsOn.Model;
using Rank.Gardevex.Application.Core.ViewModels;
using Xamarin.Forms;
using System.Windows.Input;
using Rank.Gardevex.Application.Core.Themes;
using Unity;

namespace Rank.Gardevex.Application.Core.Pages.WhatsOn
{
    public class WhatsOnViewModel : ViewModelBase<WhatsOnParameter>
    {
        private string _title;
        private ICommand _closeCommand;
        private string _closeIcon;
        private EventCategory _eventCategory;
        private Model.Casino[] _casinos;
        private bool _noEventsVisible;

        public WhatsOnViewModel()
        {
            // Starting with an empty array keeps Casinos non-null when no events load, which the
            // Any() check at the end of Initialize relies on.
            Casinos = new Model.Casino[0];
        }

        protected override string ReadyAnalyticsReport
        {
            get
            {
                // The report name embeds the category name and is null until a category is set.
                return EventCategory != null ? string.Format("CasinosWhatsOnEventsSummary.{0}", EventCategory.Name) : null;
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (string.Equals(_title, value, StringComparison.OrdinalIgnoreCase)) return;
                _title = value;
                RaisePropertyChanged(() => Title);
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
                if (_closeCommand == value) return;
                _closeCommand = value;
                RaisePropertyChanged(() => CloseCommand);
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
                if (string.Equals(_closeIcon, value, StringComparison.OrdinalIgnoreCase)) return;
                _closeIcon = value;
                RaisePropertyChanged(() => CloseIcon);
            }
        }

        public EventCategory EventCategory
        {
            get
            {
                return _eventCategory;
            }
            set
            {
                if (_eventCategory == value) return;
                _eventCategory = value;
                // ReadyAnalyticsReport is derived from the category, so it is notified alongside
                // it.
                RaisePropertyChanged(() => ReadyAnalyticsReport);
                RaisePropertyChanged(() => EventCategory);
            }
        }

        public Model.Casino[] Casinos
        {
            get
            {
                return _casinos;
            }
            set
            {
                // Unlike the other setters, this one has no equality check and raises a
                // notification on every assignment.
                _casinos = value;
                RaisePropertyChanged(() => Casinos);
            }
        }

        public bool NoEventsVisible
        {
            get { return _noEventsVisible; }
            set
            {
                if (_noEventsVisible == value) return;
                _noEventsVisible = value;
                RaisePropertyChanged(() => NoEventsVisible);
            }
        }

        public override async Task Initialize(object navigationParameter)
        {
            await base.Initialize(navigationParameter);

            CloseIcon = FontIcon.LeftArrow;

            EventCategory = NavigationParameter.EventCategory;
            // The navigation parameter must carry a category; a null category or name throws here.
            Title = EventCategory.Name.ToUpper();

            CloseCommand = Do(async () => await NavigationManager.Close(), true, false);

            Rank.API.Contracts.Data.Event[] events;

            try
            {
                events = await BusinessService.GetEventsByCategory(EventCategory.Id);
            }
            catch (Exception )
            {
                // A failed fetch is treated as an empty result, so the screen shows its no-events
                // state instead of failing.
                events = new Rank.API.Contracts.Data.Event[0];
            }

            var viewModels = events.Select(e => Event.FromData(PubSub, e)).ToArray();
            foreach (var @event in viewModels)
            {
                // An event whose casino number is not a key in the lookup keeps a null Casino and
                // is left out of the grouping below.
                var casinos = NavigationParameter.Casinos.Where(c => c.Key == @event.CasinoNumber);
                @event.Casino = casinos.Any() ? casinos.First().Value : null;
            }

            if (viewModels.Any())
            {
                // The count covers all events, including those without a matched casino. For
                // example, 3 events at casino 5 and 1 at casino 7 give 3 for every casino.
                int maxEventCount = viewModels
                        .GroupBy(e => e.CasinoNumber).Select(g => g.Count()).Max();

                var index = 0;
                // Only matched events are grouped, so the dictionary indexer below cannot miss.
                // The index++ counter runs as ToArray enumerates the sorted casinos, so indexes 0,
                // 1, 2… follow the Distance-then-Name order.
                Casinos = viewModels.Where(e => e.Casino != null)
                    .GroupBy(e => e.CasinoNumber)
                    .Select(g =>
                    {
                        // The casino instance from the navigation parameter is changed in place,
                        // not copied.
                        var casino = NavigationParameter.Casinos[g.Key];
                        // Undated events sort as DateTime.MinValue and therefore come first, with
                        // ties ordered by title.
                        casino.Events = g.OrderBy(e => e.EventSchedule != null && e.EventSchedule.EventStartDate.HasValue ? e.EventSchedule.EventStartDate.Value : DateTime.MinValue).ThenBy(e => e.Title).ToArray();
                        casino.MaxGroupEventCount = maxEventCount;
                        return casino;
                    }).OrderBy(c => c.Distance).ThenBy(c => c.Name).Select(c =>
                    {
                        c.Index = index++;
                        // The action is Device.OnPlatform's first argument, the iOS one, so IsOpen
                        // is set only on that platform.
                        Device.OnPlatform(() => c.IsOpen = true);
                        return c;
                    }).ToArray();

                // The user is tagged only when at least one event was loaded.
                var service = GardevexApplication.Current.Container.Resolve<IPromotionService>();
                service.AddTagsToUser("Event");
            }

            NoEventsVisible = !Casinos.Any();
        }

        public override void OnSubScribe()
        {
            base.OnSubScribe();
            // Each selection message opens the detail page with the selected event.
            PubSub.SubScribe<EventSelectedMessage>(this,
                (message) =>
                    NavigationManager.Show<WhatsOnEventPage>(new WhatsOnEventParameter
                    {
                        Event = message.Event
                    }, false)
            );
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Unsubscribing stops a destroyed view model from reacting to later selections.
            PubSub.UnSubScribe<EventSelectedMessage>(this);
        }
    }
}
