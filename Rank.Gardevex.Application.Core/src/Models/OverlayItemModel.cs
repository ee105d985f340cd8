/*
 * A plain data holder for one overlay entry, with no logic beyond a text summary.
 */
namespace Rank.Gardevex.Application.Core.Models
{
    public class OverlayItemModel
    {
        public OverlayItemModel()
        {
            
        }

        public string Icon { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public int Order { get; set; }
            
        public OverlayItemType ViewType { get; set; }

        public override string ToString()
        {
            // With Icon "i", Title "Help" and Description "Tap here", this gives "i Help - Tap
            // here"; a null part becomes empty text.
            return string.Format("{0} {1} - {2}", Icon, Title, Description);
        }

        public float Height { get; set; }
    }
}
