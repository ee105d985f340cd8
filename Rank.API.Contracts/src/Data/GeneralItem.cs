using Newtonsoft.Json;

namespace Rank.API.Contracts.Data
{
    /// <summary>
    /// An item of an information page; its subclasses carry the content. Title is marked so that
    /// the data contract of ContainerItem keeps it.
    /// </summary>
    public class GeneralItem
    {
        [JsonProperty]
        public string Title { get; set; }
    }
}
