/*
 * Result of CheckForUpdate, with separate update information for iOS and Android; either one is
 * null unless set.
 */
namespace Rank.API.Extended.Contracts.Updates
{
    public class UpdateResponse
    {
        public UpdateResponse()
        {
        }

        public PlatformInformation iOS { get; set; }
        public PlatformInformation Android { get; set; }
    }
}
