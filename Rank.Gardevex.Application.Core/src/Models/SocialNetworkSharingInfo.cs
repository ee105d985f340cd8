/*
 * Describes content to share on a social network. Three Build factories each fill in more of the
 * fields. The casino variants derive the share text from the casino name and url, and the last one
 * also derives an image cache name.
 */
using System;

namespace Rank.Gardevex.Application.Core.Models
{
    public class SocialNetworkSharingInfo
    {
        public SocialNetworkSharingInfo()
        {
        }

        public SocialNetwork SocialNetwork { get; set; }
        public string Url { get; set; }
        public string Image { get; set; }
        public string Text { get; set; }
        public string ImageCacheName { get; set; }
        public string AnalyticsReport { get; set; }

        private static string ShareTextForCasino(string casinoName, string url)
        {
            // Adds the url after a space, putting @ before it unless it already starts with one:
            // ("Grand", "club") and ("Grand", "@club") both give "Grand @club", and a null or
            // empty url gives just "Grand".
            return casinoName + (String.IsNullOrEmpty(url) ? "" : (url.StartsWith("@") ? " " : " @") + url);
        }

        public static SocialNetworkSharingInfo Build(SocialNetwork socialNetwork, string url)
        {
            return new SocialNetworkSharingInfo
            {
                SocialNetwork = socialNetwork,
                Url = url
            };
        }

        public static SocialNetworkSharingInfo Build(SocialNetwork socialNetwork, string url, string casinoName)
        {
            return new SocialNetworkSharingInfo
            {
                SocialNetwork = socialNetwork,
                Text = ShareTextForCasino(casinoName, url),
                Url = url
            };
        }

        /// <summary>
        /// ImageCacheName is the casino name with all spaces removed, so "Grand Casino" becomes
        /// "GrandCasino". Here casinoName must not be null, because Replace is called on it.
        /// </summary>
        public static SocialNetworkSharingInfo Build(SocialNetwork socialNetwork, string url, string casinoName,
            string image)
        {
            return new SocialNetworkSharingInfo
            {
                SocialNetwork = socialNetwork,
                Text = ShareTextForCasino(casinoName, url),
                Url = url,
                Image = image,
                ImageCacheName = casinoName.Replace(" ", "")
            };
        }
    }
}
