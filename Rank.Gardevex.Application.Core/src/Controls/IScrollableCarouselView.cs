/*
 * Declares a disposable carousel that can be shifted by a distance over a timing, reporting shifts
 * through Translated.
 */
using System;

namespace Rank.Gardevex.Application.Core.Controls
{
    public interface IScrollableCarouselView: IDisposable
    {
        event EventHandler<ShiftCommandArgument> Translated;

        void DoTranslate(double shift, uint timing);
    }
}
