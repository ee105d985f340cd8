/*
 * Event data holding a navigation type, fixed at construction because its setter is private.
 */
using System;

namespace Rank.Gardevex.Application.Core.Services
{
    public class NavigationFinishedEventArgs : EventArgs
    {
        public NavigationFinishedEventArgs(NavigationTypes navigationType)
        {
            NavigationType = navigationType;
        }

        public NavigationTypes NavigationType { get; private set; }
    }
}
