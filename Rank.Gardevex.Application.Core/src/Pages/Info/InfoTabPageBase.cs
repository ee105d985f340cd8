/*
 * Base for info tab pages that reacts to an expand-finished message by moving the page's
 * ScrollViewControl: to the expanded item when content outgrows the view, otherwise to the top.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.Info
{
    public abstract class InfoTabPageBase : PageBase
    {
        public abstract ScrollViewControl ScrollViewControl { get; }

        public override void InitializeSubscribe()
        {
            base.InitializeSubscribe();
            PubSub.SubScribe<InfoControlExpandFinishedMessage>(this, message =>
            {
                // Comparing runtime types lets only the page now shown react, though other pages
                // of this base may be subscribed too; closing messages are ignored.
                if (NavigationManager.CurrentPage.GetType() != GetType() || ScrollViewControl == null ||
                    !message.IsOpened) return;
                var scrollViewRect = ScrollViewControl.Rect();
                // Example: a 400-high view with AllRequiredSpace 600 jumps to ItemPosition; with
                // 300 it scrolls to the top.
                if (scrollViewRect.Height < message.AllRequiredSpace)
                {
                    ScrollViewControl.Offset = (float) message.ItemPosition;
                    ScrollViewControl.RaiseOffsetChanged();
                }
                else
                    ScrollViewControl.ScrollTop();
            });
        }
    }
}
