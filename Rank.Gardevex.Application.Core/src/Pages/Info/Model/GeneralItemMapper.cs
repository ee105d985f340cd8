/*
 * Converts API contract items into UI model items by their runtime type, copying title and content
 * fields and stamping video items with the given connectivity flag. Containers are mapped
 * recursively, so the flag reaches every nested video.
 */
using System.Linq;
using Rank.API.Contracts.Data;

namespace Rank.Gardevex.Application.Core.Pages.Info.Model
{
    public static class GeneralItemMapper
    {
        public static GeneralItem Map(this API.Contracts.Data.GeneralItem item, bool isConnected)
        {
            // Stays null for any API type not matched below, so callers and container item lists
            // can receive null entries.
            GeneralItem uiItem = null;
            var longTextItem = item as API.Contracts.Data.LongTextItem;
            if (longTextItem != null)
            {
                uiItem = new LongTextItem { Content = longTextItem.Content, Title = longTextItem.Title };
            }

            var shortTextItem = item as API.Contracts.Data.ShortTextItem;
            if (shortTextItem != null)
            {
                uiItem = new ShortTextItem { Content = shortTextItem.Content, Title = shortTextItem.Title };
            }

            var videoItem = item as API.Contracts.Data.VideoItem;
            if (videoItem != null)
            {
                uiItem = new VideoItem { Content = videoItem.Content,  IsConnected = isConnected, 
                    Title = videoItem.Title, AdditionalContent = videoItem.AdditionalContent, 
                    VideoData = videoItem.VideoData };
            }

            var containerItem = item as API.Contracts.Data.ContainerItem;
            if (containerItem != null)
            {
                // Each child is mapped with the same connectivity flag; nesting depth is limited
                // only by the data.
                var subItems = containerItem.Items.Select(subItem => subItem.Map(isConnected)).ToList();
                uiItem = new ContainerItem{Title = containerItem.Title, Items = subItems};
            }

            return uiItem;
        }
    };
}
