namespace Rank.Gardevex.Application.Core.Pages
{
    /// <summary>
    ///     Android TabbedPage Base Class: the same page as on iOS, whose renderer shows the current
    ///     tab itself and so asks for the tabs before the page first appears.
    /// </summary>
    public class TabbedPageBase : TabbedPageBaseiOS
    {
        protected TabbedPageBase()
        {
        }

        /// <summary>
        /// Runs the first-appearance setup now, so the master view model adds its first tab.
        /// </summary>
        public void InitializeSubPages()
        {
            this.PageService.Initialize();
        }
    }
}
