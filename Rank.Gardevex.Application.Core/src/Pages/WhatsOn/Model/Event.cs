/*
 * Wraps an API event as a bindable model. FromData copies the contract fields, strips HTML from
 * the description and attaches a command that publishes the wrapper as an EventSelectedMessage.
 * Text for when the event runs comes from its schedule: FormattedWhen builds a date or date range,
 * and WhenInformation falls back to the schedule's recurrence text when no start date exists.
 * Casino is left unset here and is assigned by the caller after construction.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;

namespace Rank.Gardevex.Application.Core.Pages.WhatsOn.Model
{
    public class Event : API.Contracts.Data.Event
	{
	    public Event ()
		{
	    }

		/// <summary>
		/// Gets or sets the selection comamnd.
		/// </summary>
		/// <value>The select command.</value>
		public Xamarin.Forms.Command SelectCommand { 
            get { return this.selectCommand; }
            set
            {
                // Skipping an equal value avoids raising change notifications that nothing needs.
                if (this.selectCommand == value)
                    return;
                this.selectCommand = value; 
                this.RaisePropertyChanged(() => this.SelectCommand); 
            }
        }

        public Casino Casino
        {
            get { return this.casino; }
            set
            {
                if (this.casino == value)
                    return;
                this.casino = value;
                this.RaisePropertyChanged(() => this.Casino);
            }
        }

	    public string WhenInformation
	    {
	        get
	        {
                // Empty means there is no schedule or no start date, so recurrence text is shown
                // instead; that is null when the schedule itself is missing.
                return string.IsNullOrEmpty(FormattedWhen) ? Recurrence : FormattedWhen; 
            }
	    }

	    public string Recurrence { get { return this.EventSchedule?.Recurrence; } }

        public string FormattedWhen
        {
            get
            {
                string result = string.Empty;

                // Returns an empty string rather than null so that WhenInformation's IsNullOrEmpty
                // check chooses the recurrence text.
                if (this.EventSchedule == null) return result;
                if (!this.EventSchedule.EventStartDate.HasValue) return result;

                var startDate = this.EventSchedule.EventStartDate.Value;
                // A missing end date gives a single date such as "4th Mar" followed by the year,
                // and a present end date gives a range.
                result = this.EventSchedule.EventEndDate.HasValue 
                             ? FormatRange(startDate, this.EventSchedule.EventEndDate.Value) 
                             : FormatDate(startDate);

                return result;                
            }
        }

        private static string FormatDate(DateTime d)
        {
            return $"{GetDayWithSuffix(d.Day)} {d.ToString("MMM")} {d.ToString("yyyy")}";
        }

        private static string FormatRange(DateTime start, DateTime end)
        {
            // Across a year boundary, each side carries its own year so neither date is ambiguous.
            if (start.Year != end.Year)
                return $"{FormatDate(start)} to {FormatDate(end)}";

            // Within one year, the year is printed once, taken from the start, for example "3rd
            // Mar to 21st Mar" followed by the year. The month is repeated even when both dates
            // share it.
            return $"{GetDayWithSuffix(start.Day)} {start.ToString("MMM")} to {GetDayWithSuffix(end.Day)} {end.ToString("MMM")} {start.ToString("yyyy")}";
        }

	    private static string GetDayWithSuffix(int day)
	    {
            string textDay = day.ToString();
	        // The suffix is looked up by the day's last digit, so 22 finds "2" and gives "22nd".
	        string suffix = textDay.Substring(textDay.Length - 1, 1);
            if (OrdinalSuffixes.ContainsKey(suffix))
	        {
	            // Days 11 to 13 end in 1 to 3 but take "th", so 12 gives "12th"; any last digit
	            // missing from the table, such as 4, also falls through to "th".
	            if (day >= 10 && day <= 19)
	                return $"{day}th";
                return $"{day}{OrdinalSuffixes[suffix]}"; 
	        }

            return $"{day}th";
        }

	    public static Event FromData (IPubSub pubsub, global::Rank.API.Contracts.Data.Event @event) 
		{
			var result = new Event {
				CasinoNumber = @event.CasinoNumber,
				Category = @event.Category,
				Description = ScrubHtml(@event.Description),
				ValidTo = @event.ValidTo,
				ValidFrom = @event.ValidFrom,
				EventSchedule = @event.EventSchedule,
				EventStartTime = @event.EventStartTime,
				Id = @event.Id,
				ImageUrl = @event.ImageUrl,
				Title = @event.Title,
                EventFacebookUrl = @event.EventFacebookUrl
            };

			// The lambda captures result, so the published message carries this wrapper with its
			// Casino once the caller has set it.
			result.SelectCommand = new Xamarin.Forms.Command(() => {
				pubsub.Publish(new EventSelectedMessage{ Event = result});
			});

			return result;
		}
        private Xamarin.Forms.Command selectCommand;
        private Casino casino;
        /// <summary>
        /// Keys are a day's final digit; digits not listed here take "th".
        /// </summary>
        static readonly Dictionary<string, string> OrdinalSuffixes = new Dictionary<string, string>
			            {
			            	{"1", "st"},
			            	{"2", "nd"},
			            	{"3", "rd"}			            	
			            };

        public static string ScrubHtml (string value) 
		{
			if (value == null) return null;
			// Tags and &nbsp; entities are removed before trimming, so
			// "<p>Hi&nbsp;</p>\n\n<b>there</b>" becomes "Hi\n\nthere".
			var withoutTags = Regex.Replace (value, "<[^>]+>|&nbsp;", "").Trim ();
			// Runs of two or more whitespace characters collapse to one space, turning the example
			// into "Hi there", while a single newline is left as it is.
			return Regex.Replace (withoutTags, @"\s{2,}", " ");
		}
	}
}
