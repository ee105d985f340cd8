/*
 * Holds a start and end time of day as TimeSpans, with notifying setters.
 */
using System;

namespace Rank.API.Contracts.Data
{
    public class OpeningTime : EntityBase
    {
        private TimeSpan startTime;
        private TimeSpan endTime;

        public TimeSpan StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                // TimeSpan.Equals compares tick counts, so a span of 1.5 hours equals one of 90
                // minutes and assigning either over the other changes nothing and raises no
                // notice.
                if (TimeSpan.Equals(startTime, value))
                    return;

                startTime = value;

                RaisePropertyChanged("StartTime");
            }
        }


        public TimeSpan EndTime
        {
            get
            {
                return endTime;
            }
            set
            {
                if (TimeSpan.Equals(endTime, value))
                    return;

                endTime = value;

                RaisePropertyChanged("EndTime");
            }
        }
    }
}
