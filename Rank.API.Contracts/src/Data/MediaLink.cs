namespace Rank.API.Contracts.Data
{
    /// <summary>
    /// A link to an image of a casino; Href may be relative to the media base address.
    /// </summary>
    public class MediaLink
    {
        public string Href { get; set; }
        public string Title { get; set; }
        public ImageResolutions Resolution { get; set; }
        public ImageTypes ImageType { get; set; }
    }
}
