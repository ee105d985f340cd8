/*
 * Backs the details page for one casino event by copying the Event from the navigation parameter
 * into bindable display properties. Each property setter stores its value and raises a change
 * notification only when the value differs, so the page's bindings follow what Initialize writes.
 * Initialize formats the start time and sets the Start, Day and When visibility flags from the
 * event's schedule. It also builds the close and share commands and tags the user for promotions.
 * The share command runs the private Share method, which hands a Facebook sharing request carrying
 * the event's URL to the base class.
 */
using System;
using System.Windows.Input;
using Unity;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages.WhatsOn.Model;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.WhatsOn
{
    public class WhatsOnEventViewModel
         : ViewModelBase<WhatsOnEventParameter>
    {
        /// <summary>
        /// Name the base class reports for this page; it is a fixed string, so every event details
        /// page reports under the same name.
        /// </summary>
        protected override string ReadyAnalyticsReport => "CasinosWhatsOnEventsDetails";

        public string Title
        {
            get { return this.title; }
            set
            {
                // String comparison here is by value, so assigning equal text raises no
                // PropertyChanged.
                if (this.title == value) return;
                this.title = value;
                this.RaisePropertyChanged(() => this.Title);
            }
        }

        public string CasinoName
        {
            get { return this.casinoName; }
            set
            {
                if (this.casinoName == value) return;
                this.casinoName = value;
                this.RaisePropertyChanged(() => this.CasinoName);
            }
        }

        public ICommand CloseCommand
        {
            get { return this.closeCommand; }
            set
            {
                // ICommand is an interface, so this comparison is by reference: only a different
                // command instance raises a notification.
                if (this.closeCommand == value) return;
                this.closeCommand = value;
                this.RaisePropertyChanged(() => this.CloseCommand);
            }
        }

        public string CloseIcon
        {
            get { return this.closeIcon; }
            set
            {
                if (this.closeIcon == value) return;
                this.closeIcon = value;
                this.RaisePropertyChanged(() => this.CloseIcon);
            }
        }

        public Event Event
        {
            get { return this.theEvent; }
            set
            {
                // Setting the same Event again raises no notification, so bindings on Event only
                // refresh when a new value is assigned.
                if (this.theEvent == value) return;
                this.theEvent = value;
                this.RaisePropertyChanged(() => this.Event);
            }
        }

        public string When
        {
            get { return this.when; }
            set
            {
                if (this.when == value) return;
                this.when = value;
                this.RaisePropertyChanged(() => this.When);
            }
        }

        /// <summary>
        /// Keeps its previous value when the recurrence is empty; DayVisible is what hides it then.
        /// </summary>
        public string Day
        {
            get { return this.day; }
            set
            {
                if (this.day == value) return;
                this.day = value;
                this.RaisePropertyChanged(() => this.Day);
            }
        }

        public string Start
        {
            get { return this.start; }
            set
            {
                if (this.start == value) return;
                this.start = value;
                this.RaisePropertyChanged(() => this.Start);
            }
        }

        public bool WhenVisible
        {
            get { return this.whenVisible; }
            set
            {
                if (this.whenVisible == value) return;
                this.whenVisible = value;
                this.RaisePropertyChanged(() => this.WhenVisible);
            }
        }

        public bool DayVisible
        {
            get { return this.dayVisible; }
            set
            {
                if (this.dayVisible == value) return;
                this.dayVisible = value;
                this.RaisePropertyChanged(() => this.DayVisible);
            }
        }

        public bool StartVisible
        {
            get { return this.startVisible; }
            set
            {
                if (this.startVisible == value) return;
                this.startVisible = value;
                this.RaisePropertyChanged(() => this.StartVisible);
            }
        }

        public int SchedulingBoxLineThickness
        {
            get { return this.schedulingBoxLineThickness; }
            set
            {
                if (this.schedulingBoxLineThickness == value)
                    return;
                this.schedulingBoxLineThickness = value;
                this.RaisePropertyChanged(() => this.SchedulingBoxLineThickness);
            }
        }

        public string ShareIcon
        {
            get { return this.shareIcon; }
            set
            {
                if (this.shareIcon == value) return;
                this.shareIcon = value;
                this.RaisePropertyChanged(() => this.ShareIcon);
            }
        }

        public bool ShareEnabled
        {
            get { return this.shareEnabled; }
            set
            {
                if (this.shareEnabled == value) return;
                this.shareEnabled = value;
                this.RaisePropertyChanged(() => this.ShareEnabled);
            }
        }

        public CancellableCommand ShareCommand
        {
            get { return this.shareCommand; }
            set
            {
                if (this.shareCommand == value) return;
                this.shareCommand = value;
                this.RaisePropertyChanged(() => this.ShareCommand);
            }
        }

        /// <summary>
        /// Fills the details page from the navigation parameter; Event, its Casino and its Title
        /// must be non-null or this throws.
        /// </summary>
        public override async System.Threading.Tasks.Task Initialize(object navigationParameter)
        {
            // Awaited first, so whatever the base class prepares is in place before
            // NavigationParameter.Event is read below.
            await base.Initialize(navigationParameter);

            this.CloseIcon = FontIcon.LeftArrow;
            this.Event = this.NavigationParameter.Event;
            this.WhenVisible = false;
            this.DayVisible = false;

            // The raw start time stays as the text when it does not parse as a TimeSpan.
            this.Start = this.Event.EventStartTime;

            TimeSpan timespan;
            // TryParse returns false for null or empty text, which leaves Start as the raw value
            // and StartVisible false. Only the time-of-day part is printed, so a parsed "1.02:00"
            // (one day two hours) shows as "2:00AM".
            if (TimeSpan.TryParse(this.Event.EventStartTime, out timespan))
            {
                // Adding the TimeSpan to DateTime.MinValue lets it be formatted as a clock time,
                // e.g. "19:30" becomes "7:30PM".
                this.Start = DateTime.MinValue.Add(timespan).ToString("h:mmtt");
            }

            // Visibility depends on the raw text, so an unparsable but non-empty start time is
            // still shown as it stands.
            this.StartVisible = !string.IsNullOrEmpty(this.Event.EventStartTime);

            // Day and When stay hidden when there is no schedule; both flags were cleared above.
            if (this.Event.EventSchedule != null)
            {
                // An empty recurrence leaves Day unchanged and DayVisible false from the reset
                // above.
                if (!string.IsNullOrEmpty(this.Event.EventSchedule.Recurrence))
                {
                    this.Day = this.Event.EventSchedule.Recurrence;
                    this.DayVisible = true;
                }

                // When is assigned even if empty, so an earlier value is replaced; the flag on the
                // next line then hides it.
                this.When = this.Event.FormattedWhen;
                this.WhenVisible = !string.IsNullOrEmpty(this.Event.FormattedWhen);
            }

            this.CloseCommand = this.Do(async () => await this.NavigationManager.Close(), true, false);

            // ToUpper uses the current culture; a null Title throws here, after the schedule
            // fields are already set.
            this.Title = this.Event.Title.ToUpper();
            this.CasinoName = this.Event.Casino.Name;
            // The scheduling box border is 1 on iOS and Windows Phone and 2 on Android.
            this.SchedulingBoxLineThickness = Device.OnPlatform(1, 2, 1);
            this.ShareIcon = FontIcon.Share;
            // Sharing needs both an image URL and a Facebook URL; only the Facebook URL is shared.
            this.ShareEnabled = (this.Event.ImageUrl != null) && !string.IsNullOrEmpty(this.Event.EventFacebookUrl);
            // The command is created even when ShareEnabled is false; the page binds ShareEnabled
            // separately.
            this.ShareCommand = this.Do(this.Share, true, true);

            // Every opening of the details page tags the user with "Event" for promotions.
            var promotionService = GardevexApplication.Current.Container.Resolve<IPromotionService>();
            // The tag is added on every Initialize, so opening several events sends "Event" once
            // per opening.
            promotionService.AddTagsToUser("Event");
        }

        private void Share()
        {
            // The URL is read when the command runs, so it follows whatever Event is current at
            // that moment.
            var info = new SocialNetworkSharingInfo()
            {
                SocialNetwork = SocialNetwork.Facebook,
                Url = this.Event.EventFacebookUrl,
                AnalyticsReport = "EventsDetailsPageFaceBookShare"
            };
            // Goes to the base class Share, which receives the network, URL and analytics report
            // name together.
            base.Share(info);
        }

        private string title;
        private string casinoName;
        private ICommand closeCommand;
        private string closeIcon;
        /// <summary>
        /// Named theEvent because "event" is a C# keyword.
        /// </summary>
        private Event theEvent;
        private string when;
        private string day;
        private string start;
        private bool whenVisible;
        private bool dayVisible;
        private bool startVisible;
        /// <summary>
        /// Set once from the platform in Initialize: 1 or 2.
        /// </summary>
        private int schedulingBoxLineThickness;
        private string shareIcon;
        private bool shareEnabled;
        private CancellableCommand shareCommand;
    }
}
