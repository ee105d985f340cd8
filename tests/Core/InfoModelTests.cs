/*
 * Maps a contract ContainerItem holding one of each item kind through Map, and checks that each
 * becomes the same-named view item in Pages.Info.Model, in order, with its fields. The Data alias
 * keeps the contract types apart from the model types of the same name.
 */
using System.Collections.Generic;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Xunit;
using Data = Rank.API.Contracts.Data;

namespace Rank.Gardevex.Tests.Core
{
    public class InfoModelTests
    {
        [Fact]
        public void EachItemKindBecomesItsViewItemDownThroughContainers()
        {
            var container = new Data.ContainerItem
            {
                Title = "Games",
                Items = new List<Data.GeneralItem>
                {
                    new Data.LongTextItem { Title = "Roulette", Content = "Place your chips." },
                    new Data.ShortTextItem { Title = "Dress code?", Content = "Smart casual." },
                    new Data.VideoItem { Title = "Tour", Content = "A walk round.", AdditionalContent = "Leeds", VideoData = new Data.VideoData { VideoUrl = "v.mp4" } }
                }
            };

            // The boolean passed to Map is what the mapped VideoItem shows as IsConnected, and the
            // mapping reaches down into the container's Items.
            var mapped = Assert.IsType<ContainerItem>(container.Map(false));

            Assert.Equal("Games", mapped.Title);
            Assert.Equal("Place your chips.", Assert.IsType<LongTextItem>(mapped.Items[0]).Content);
            Assert.Equal("Smart casual.", Assert.IsType<ShortTextItem>(mapped.Items[1]).Content);
            // A video keeps its VideoData URL and its AdditionalContent after mapping.
            var video = Assert.IsType<VideoItem>(mapped.Items[2]);
            Assert.False(video.IsConnected);
            Assert.Equal("v.mp4", video.VideoData.VideoUrl);
            Assert.Equal("Leeds", video.AdditionalContent);
        }
    }
}
