namespace Rank.Gardevex.Application.Core.Pages.WhatsOn.Model
{
    /// <summary>
    /// The category whose events the What's On page lists.
    /// </summary>
    public class EventCategory
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
