/*
 * Stores social network links and exposes IsEmpty, which is derived from the Facebook and Twitter
 * links.
 */
using System;

namespace Rank.API.Contracts.Data
{
    public class SocialNetworkLinks : EntityBase
    {
        private string facebookUrl;
        private string twitterUrl;
        private string facebookEventsURL;

        public string FacebookUrl
        {
            get
            {
                return facebookUrl;
            }
            set
            {
                // Ordinal comparison treats null and "" as different, so going from null to ""
                // still stores the value and raises both notices.
                if (string.Equals(facebookUrl, value, StringComparison.Ordinal))
                    return;

                facebookUrl = value;
                // IsEmpty has no field of its own and depends on this link, so its notice is
                // raised here as well.
                RaisePropertyChanged("IsEmpty");
                RaisePropertyChanged("FacebookUrl");
            }
        }

        public string TwitterUrl
        {
            get
            {
                return twitterUrl;
            }
            set
            {
                if (string.Equals(twitterUrl, value, StringComparison.Ordinal))
                    return;

                twitterUrl = value;
                RaisePropertyChanged("IsEmpty");
                RaisePropertyChanged("TwitterUrl");
            }
        }

        public string FacebookEventsURL
        {
            get
            {
                return facebookEventsURL;
            }
            set
            {
                if (string.Equals(facebookEventsURL, value, StringComparison.Ordinal))
                    return;

                facebookEventsURL = value;
                // IsEmpty ignores this link, so only this property's own notice is raised.
                RaisePropertyChanged("FacebookEventsURL");
            }
        }

        public bool IsEmpty
        {
            get
            {
                // True when both links are null or "", even if the events link is set.
                return String.IsNullOrEmpty(FacebookUrl) &&
                    String.IsNullOrEmpty(TwitterUrl);
            }
        }
    }
}
