/*
 * Video entry of the info model that also carries the API's video data, extra text and whether the
 * device was online when it was mapped. Each setter returns early on an unchanged value before
 * notifying; the string properties are compared by value.
 */
using Rank.API.Contracts.Data;

namespace Rank.Gardevex.Application.Core.Pages.Info.Model
{
    public class VideoItem : Model.TextItem
    {
        private VideoData videoData;
        private string additionalContent;
        private bool isConnected;


        public VideoData VideoData
        {
            get { return videoData; }
            set
            {
                if (videoData == value)
                    return;

                videoData = value;
                RaisePropertyChanged("VideoData");
            }
        }

        public string AdditionalContent
        {
            get { return additionalContent; }
            set
            {
                if (string.Equals(additionalContent, value))
                    return;
                additionalContent = value;
                RaisePropertyChanged("AdditionalContent");
            }
        }

        /// <summary>
        /// The mapper fills this from its isConnected argument at mapping time; the item itself
        /// doesn't track later connectivity changes.
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
            set
            {
                if (isConnected == value)
                    return;
                isConnected = value;
                RaisePropertyChanged("IsConnected");
            }
        }
    }
}
