/*
 * Lists five navigation kinds: opening or closing a page, opening or closing a dialog, and
 * switching tabs.
 */
using Rank.Gardevex.Application.Core.Caching;
using Rank.Gardevex.Application.Core.ViewModels;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Services
{
    public enum NavigationTypes
    {
        Open,
        Close,
        OpenDialog,
        CloseDialog,
        TabIndex
    };
}
