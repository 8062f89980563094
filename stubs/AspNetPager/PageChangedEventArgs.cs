// Stand-in for the AspNetPager control (Wuqi.Webdiyer, not served here). It keeps the names the
// site calls and hands rendering and postbacks on to ASP.NET Web Forms (System.Web).
using System;

namespace Wuqi.Webdiyer
{
    /// <summary>
    /// Handles <see cref="AspNetPager.PageChanged"/>.
    /// </summary>
    public delegate void PageChangedEventHandler(object src, PageChangedEventArgs e);

    /// <summary>
    /// The page a user clicked.
    /// </summary>
    public class PageChangedEventArgs : EventArgs
    {
        public PageChangedEventArgs(int newPageIndex)
        {
            NewPageIndex = newPageIndex;
        }

        /// <summary>
        /// The clicked page, counting from 1.
        /// </summary>
        public int NewPageIndex { get; private set; }
    }
}
