/*
 * Declares a list item that computes its own layout through CalculateLayout.
 */
namespace Rank.Gardevex.Application.Core.Controls
{
    public interface ILayoutListItem
    {
        void CalculateLayout();
    }
}
