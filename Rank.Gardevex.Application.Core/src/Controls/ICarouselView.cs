/*
 * Declares a disposable carousel view that raises Swiped with swipe command arguments.
 */
using System;

namespace Rank.Gardevex.Application.Core.Controls
{
    public interface ICarouselView: IDisposable
    {
        event EventHandler<SwipeCommandArgument> Swiped;
    }
}
