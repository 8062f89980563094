/*
 * Rewrites friendly URLs to the tag and search pages at the start of each request. When the
 * IsSaveErrorInfo setting is on, it also logs unhandled errors and replies with a fixed message.
 * ASP.NET calls Init, which attaches both handlers to the application.
 */
using System;
using System.Web;

namespace NortaFen.SiteSearch.Core
{
    /// <summary>
    /// Url重写及错误处理模块
    /// </summary>
    public class HttpModule: IHttpModule
    {
        public void Init(HttpApplication context)
        {

            context.BeginRequest += new EventHandler(Context_BeginRequest);
            context.Error        += new EventHandler(context_Error);

        }

        private void Context_BeginRequest(object sender, EventArgs e)
        {
            HttpApplication app = sender as HttpApplication;
            HttpContext context = app.Context;

            // The path is lower-cased before matching, so search terms taken from it reach
            // search.aspx in lower case.
            string requestUrl = context.Request.Path.ToLower();

            // For example, /123.html is rewritten to the configured TagViewUrl with ?tagid=123.
            // This test runs first, and /tag/... paths never match it because a digit must follow
            // the first slash.
            if (System.Text.RegularExpressions.Regex.IsMatch(requestUrl, "^/([1-9]\\d*).html"))
            {
                // The digits go on as text; tagview.aspx reads an id out of the int range as no tag.
                string tagId = System.Text.RegularExpressions.Regex.Match(requestUrl, "([1-9]\\d*)").Value;
                var setting = SettingFactory.Get();
                //url重写
                context.RewritePath(setting.TagViewUrl + "?tagid=" + tagId);
            }
            else if (System.Text.RegularExpressions.Regex.IsMatch(requestUrl, @"^/tag/([a-zA-Z0-9]*)/([1-9]\d*).html"))
            {
                // /tag/abc/45.html gives 45.html, then 45, which is rewritten to
                // /tagview.aspx?tagid=45.
                string tagId = System.Text.RegularExpressions.Regex.Match(requestUrl, "([1-9]\\d*).html").Value.Replace(".html", "");
                context.RewritePath("/tagview.aspx?tagid=" + tagId);
            }
            else if (requestUrl.IndexOf("/so/") >= 0)
            {
                // Every /so/ is removed and the rest is split on slashes. /so/news/2.html gives
                // news and 2.html, and /so/news/x/3.html gives three parts. Any other count leaves
                // the URL unchanged.
                string[] ps = requestUrl.Replace("/so/", "").Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                if (ps.Length == 2)
                {
                    string q = ps[0];

                    // The page goes on as text; search.aspx reads one that is not a number as page 1.
                    string p = context.Server.UrlEncode(ps[1].Replace(".html", ""));

                    context.RewritePath("/search.aspx?q=" + context.Server.UrlEncode(q) + "&p=" + p);
                }
                else if (ps.Length == 3)
                {
                    string q = ps[0];
                    string s = ps[1];
                    string p = context.Server.UrlEncode(ps[2].Replace(".html", ""));
                    context.RewritePath("/search.aspx?q=" + context.Server.UrlEncode(q) + "&s=" + context.Server.UrlEncode(s) + "&p=" + p);
                }
                
            }
        }

        void context_Error(object sender, EventArgs e)
       {

           if (SettingFactory.Get().IsSaveErrorInfo)
            {
                HttpContext context = HttpContext.Current;
                Exception lastError = context.Server.GetLastError();
                // When the error has an inner exception, that one is logged instead of its
                // wrapper.
                ErrorLogger.SaveError(lastError != null && lastError.InnerException != null ? lastError.InnerException : lastError);
                // Clearing the error and ending the response keeps ASP.NET from showing its own
                // error page. With IsSaveErrorInfo off, none of this runs and the default handling
                // continues.
                context.Server.ClearError();
                context.Response.Write("系统发生异常，异常信息已记录，请重新打开或联系管理员！");
                context.Response.Flush();
                context.Response.End();

            }

        }

        /// <summary>
        /// Nothing to release, because the module holds no resources.
        /// </summary>
        public void Dispose()
        {
            
        }
    }
}
