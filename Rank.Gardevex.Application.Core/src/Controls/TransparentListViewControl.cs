/*
 * List view subclass that adds no members to ListViewControl.
 */
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class TransparentListViewControl : ListViewControl
    {
        public TransparentListViewControl()
        {
        }
    }
}
