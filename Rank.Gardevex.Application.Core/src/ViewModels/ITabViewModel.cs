/*
 * A tab view model reports its read-only TabIndex and receives OnTabSelected calls.
 */
using Rank.Gardevex.Application.Core.Services;

namespace Rank.Gardevex.Application.Core.ViewModels
{
    public interface ITabViewModel
    {
        void OnTabSelected ();
        int TabIndex{ get;}
    }
    
}
