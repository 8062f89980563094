// Stand-in for the AspNetPager control (Wuqi.Webdiyer, not served here). It keeps the names the
// site calls and hands rendering and postbacks on to ASP.NET Web Forms (System.Web).
using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Wuqi.Webdiyer
{
    /// <summary>
    /// Pager server control: shows CustomInfoText and links to the pages; clicking a link posts
    /// back and raises PageChanged. The handler sets CurrentPageIndex itself.
    /// </summary>
    public class AspNetPager : WebControl, IPostBackEventHandler
    {
        /// <summary>
        /// How many page numbers are linked around the current page.
        /// </summary>
        private const int NumericButtonCount = 10;

        private static readonly object EventPageChanged = new object();

        /// <summary>
        /// Raised when a page link is clicked.
        /// </summary>
        public event PageChangedEventHandler PageChanged
        {
            add { Events.AddHandler(EventPageChanged, value); }
            remove { Events.RemoveHandler(EventPageChanged, value); }
        }

        /// <summary>
        /// The page shown, counting from 1. Kept in ViewState.
        /// </summary>
        public int CurrentPageIndex
        {
            get
            {
                object value = ViewState["CurrentPageIndex"];
                return value == null ? 1 : (int)value;
            }
            set { ViewState["CurrentPageIndex"] = value; }
        }

        /// <summary>
        /// Rows per page. Kept in ViewState.
        /// </summary>
        public int PageSize
        {
            get
            {
                object value = ViewState["PageSize"];
                return value == null ? 10 : (int)value;
            }
            set { ViewState["PageSize"] = value; }
        }

        /// <summary>
        /// Number of rows in all pages. Kept in ViewState.
        /// </summary>
        public int RecordCount
        {
            get
            {
                object value = ViewState["RecordCount"];
                return value == null ? 0 : (int)value;
            }
            set { ViewState["RecordCount"] = value; }
        }

        /// <summary>
        /// Number of pages for RecordCount and PageSize.
        /// </summary>
        public int PageCount
        {
            get
            {
                int pageSize = PageSize;
                if (pageSize <= 0)
                {
                    return 0;
                }
                return (RecordCount + pageSize - 1) / pageSize;
            }
        }

        /// <summary>
        /// HTML shown before the page links, written as it is. Kept in ViewState.
        /// </summary>
        public string CustomInfoText
        {
            get { return (string)ViewState["CustomInfoText"] ?? string.Empty; }
            set { ViewState["CustomInfoText"] = value; }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        /// <summary>
        /// A page link posted back: raises PageChanged with the clicked page.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            int newPageIndex;
            if (int.TryParse(eventArgument, NumberStyles.Integer, CultureInfo.InvariantCulture, out newPageIndex))
            {
                OnPageChanged(new PageChangedEventArgs(newPageIndex));
            }
        }

        protected virtual void OnPageChanged(PageChangedEventArgs e)
        {
            PageChangedEventHandler handler = (PageChangedEventHandler)Events[EventPageChanged];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            string info = CustomInfoText;
            if (info.Length > 0)
            {
                writer.Write("<span class=\"pagerinfo\">");
                writer.Write(info);
                writer.Write("</span> ");
            }

            int pageCount = PageCount;
            if (pageCount <= 1)
            {
                return;
            }
            int current = Math.Min(Math.Max(CurrentPageIndex, 1), pageCount);

            // A window of NumericButtonCount numbers that holds the current page.
            int first = Math.Max(1, current - NumericButtonCount / 2);
            int last = Math.Min(pageCount, first + NumericButtonCount - 1);
            first = Math.Max(1, last - NumericButtonCount + 1);

            RenderLink(writer, 1, "首页", current == 1, null);
            RenderLink(writer, current - 1, "上页", current == 1, null);
            for (int i = first; i <= last; i++)
            {
                RenderLink(writer, i, i.ToString(CultureInfo.InvariantCulture), i == current, "current");
            }
            RenderLink(writer, current + 1, "下页", current == pageCount, null);
            RenderLink(writer, pageCount, "尾页", current == pageCount, null);
        }

        /// <summary>
        /// Writes a link that posts back pageIndex, or, when disabled, the text in a span with
        /// the given class (none when null).
        /// </summary>
        private void RenderLink(HtmlTextWriter writer, int pageIndex, string text, bool disabled, string disabledClass)
        {
            if (disabled)
            {
                if (disabledClass != null)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, disabledClass);
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                writer.WriteEncodedText(text);
                writer.RenderEndTag();
                writer.Write(" ");
                return;
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, pageIndex.ToString(CultureInfo.InvariantCulture)));
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.WriteEncodedText(text);
            writer.RenderEndTag();
            writer.Write(" ");
        }
    }
}
