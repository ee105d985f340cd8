/*
 * Text item carrying video data and extra content text; VideoData holds only the video's URL.
 */
namespace Rank.API.Contracts.Data
{
    public class VideoItem : TextItem
    {
        public VideoData VideoData
        {
            get;
            set;
        }

        public string AdditionalContent
        {
            get;
            set;
        }
    }

    public class VideoData
    {
        public string VideoUrl
        {
            get;
            set;
        }
    }
}
