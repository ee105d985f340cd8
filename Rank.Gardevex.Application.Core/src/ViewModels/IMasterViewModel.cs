/*
 * A master view model exposes a settable SelectedSegmentIndex that holds the selected segment's
 * index.
 */
using Rank.Gardevex.Application.Core.Caching;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.ViewModels
{
    public interface IMasterViewModel
    {
        int SelectedSegmentIndex{ get;set; }
    }
    
}
