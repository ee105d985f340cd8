/*
 * Extends ITabViewModel with a settable Root of the master view model type, which must derive from
 * ViewModelBase.
 */
using Rank.Gardevex.Application.Core.Services;

namespace Rank.Gardevex.Application.Core.ViewModels
{
    public interface ITabViewModel<TMasterViewModel> : ITabViewModel where TMasterViewModel : ViewModelBase
    {
        TMasterViewModel Root { get; set; }
    }
}
