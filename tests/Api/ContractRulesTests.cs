/*
 * Serialises a GeneralInfo to JSON and reads it back with Newtonsoft settings that record type
 * names, and checks that each GeneralItem comes back as its own subclass with its fields. The
 * container holds a nested LongTextItem, so the check covers items inside lists as well as the
 * top-level array.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Rank.API.Contracts.Data;
using Xunit;

namespace Rank.Gardevex.Tests.Api
{
    public class ContractRulesTests
    {
        [Fact]
        public void InfoItemsKeepTheirKindAndFieldsThroughJson()
        {
            var info = new GeneralInfo();
            // The indexer assignment works on a new GeneralInfo, so GeneralItems already exists
            // after construction.
            info.GeneralItems[InfoItems.FirstVisit] = new GeneralItem[]
            {
                new ContainerItem { Title = "Box", Items = new List<GeneralItem> { new LongTextItem { Title = "Long", Content = "text" } } },
                new VideoItem { Title = "Video", Content = "c", VideoData = new VideoData { VideoUrl = "u" } },
            };
            // Auto writes a type name only where the runtime type differs from the declared one,
            // and that is what lets GeneralItem elements come back as subclasses; both calls must
            // use these settings.
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
            var back = JsonConvert.DeserializeObject<GeneralInfo>(JsonConvert.SerializeObject(info, settings), settings);

            var container = Assert.IsType<ContainerItem>(back.GeneralItems[InfoItems.FirstVisit][0]);
            Assert.Equal("Box", container.Title);
            Assert.Equal("text", Assert.IsType<LongTextItem>(container.Items[0]).Content);
            Assert.Equal("u", Assert.IsType<VideoItem>(back.GeneralItems[InfoItems.FirstVisit][1]).VideoData.VideoUrl);
        }
    }
}
