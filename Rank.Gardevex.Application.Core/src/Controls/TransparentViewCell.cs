/*
 * View cell subclass that adds no members to ViewCell.
 */
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class TransparentViewCell : ViewCell
    {
        public TransparentViewCell()
        {
        }
    }
}
