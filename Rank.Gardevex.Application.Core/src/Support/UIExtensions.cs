/*
 * Walks up the element tree from an element to find the nearest enclosing page, view cell, tabbed
 * page or navigation page. Each method returns the element itself when it already has the wanted
 * type. Otherwise it climbs parent by parent and returns the first ancestor of that type, or null
 * once an element has no parent.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Support
{
    public static class UIExtensions
    {
        public static IPage GetContainingPage(this Element element)
        {
            if (element == null)
                return null;

            if (element is IPage)
                return element as IPage;

            // Climbs through ParentView rather than Parent, so only view ancestors are checked,
            // and the loop stops at the first element without a parent view.
            while (true)
            {
                var parent = element.ParentView;
                if (parent == null)
                    return null;

                // IsAssignableFrom accepts any parent whose type implements IPage, like the is
                // check above.
                if (typeof (IPage).GetTypeInfo().IsAssignableFrom(parent.GetType().GetTypeInfo()))
                    return (IPage) parent;

                element = parent;
            }
        }

        /// <summary>
        /// Unlike GetContainingPage, this has no null check, so element must not be null; it climbs
        /// Parent, which also reaches elements that are not views.
        /// </summary>
        public static ViewCell GetContainingViewCell(this Element element)
        {
            if (element is ViewCell)
                return element as ViewCell;

            while (true)
            {
                var parent = element.Parent;
                if (parent == null)
                    return null;

                if (typeof(ViewCell).GetTypeInfo().IsAssignableFrom(parent.GetType().GetTypeInfo()))
                    return (ViewCell)parent;

                element = parent;
            }
        }

        public static TabbedPage GetContainingTabbedPage(this Element element)
        {
            if (element is TabbedPage)
                return element as TabbedPage;

            while (true)
            {
                var parent = element.Parent;
                if (parent == null)
                    return null;

                if (typeof(TabbedPage).GetTypeInfo().IsAssignableFrom(parent.GetType().GetTypeInfo()))
                    return (TabbedPage)parent;

                element = parent;
            }
        }

        public static NavigationPage GetContainingNavigationPage(this Element element)
        {
            if (element is NavigationPage)
                return element as NavigationPage;

            while (true)
            {
                var parent = element.Parent;
                if (parent == null)
                    return null;

                if (typeof(NavigationPage).GetTypeInfo().IsAssignableFrom(parent.GetType().GetTypeInfo()))
                    return (NavigationPage)parent;

                element = parent;
            }
        }
    }
}
