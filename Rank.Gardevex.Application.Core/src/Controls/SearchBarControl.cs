/*
 * Search bar with a KeyboardDismissed event. RaiseKeyboardDismissed copies the handler to a local
 * before the null check and then invokes it.
 */
using System;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    public class SearchBarControl : SearchBar
    {
        public SearchBarControl()
        {
        }
    
        public event EventHandler KeyboardDismissed;

        public void RaiseKeyboardDismissed()
        {
            var handler = KeyboardDismissed;
            if(handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
