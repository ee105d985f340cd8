/*
 * Settings passed to the social networking page: the URL to show, a Uri for the done URL, and the
 * SocialNetwork value.
 */
using System;
using Rank.Gardevex.Application.Core.Models;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.SocialNetworking
{
    public class SocialNetworkingPageParameter
    {
        public SocialNetworkingPageParameter()
        {
        }

        public string SocialUrl { get; set; }

        public Uri DoneUrl { get; set; }

        public SocialNetwork SocialNetwork { get; set; }
    }
}
