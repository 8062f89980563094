/*
 * Handles admin login with a cookie. Login compares the stored password with Utils.MD5 of the
 * entered one and, on success, writes a cookie holding the URL-encoded username and an auth code.
 * Check rebuilds that auth code from the cookie's username and the salt, and accepts the cookie
 * only on a match, so changing the salt logs everyone out. All methods use one cookie name, and
 * WriteCHInfoToCookie stores an extra znschinfo value in the same cookie. Check returns a
 * LoginMember.
 */
using System;
using System.Web;

namespace NortaFen.SiteSearch.Core
{
    public class Security
    {
        /// <summary>
        /// Returns false with a message in tips when the user is missing or Utils.MD5 of the
        /// password differs from memberpwd; success writes a session cookie, since 0 minutes sets
        /// no expiry.
        /// </summary>
        public static bool Login(string username, string password, out string tips)
        {
            MemberInfo minfo = MemberFactory.Get(username);
            if (minfo == null)
            {
                tips = "此用户不存在！";
                return false;
            }
            if (minfo.memberpwd != Utils.MD5(password))
            {
                tips = "密码不正确！";
                return false;
            }
            WriteUserCookie(minfo, 0);
            tips = "登陆成功！";
            return true;

        }

        public static LoginMember Check()
        {
            // A missing cookie, an empty username or auth value, or an auth that doesn't match all
            // count as logged out and return null.
            HttpCookie hc = HttpContext.Current.Request.Cookies[CookieName];
            if (hc == null)
            {
                return null;
            }
            else
            {
                
                // The username was URL-encoded when written, so it is decoded before the auth code
                // is rebuilt from it.
                string username = HttpUtility.UrlDecode((hc.Values["username"] ?? string.Empty).Trim());
                string auth = (hc.Values["auth"] ?? string.Empty).Trim();
                if (username == string.Empty || auth == string.Empty)
                {
                    return null;
                }
                if (auth != BuildAuthCode(username))
                {
                    return null;
                }
                
                return new LoginMember(username);
            }
        }

        /// <summary>
        /// Redirects to adminlogin.aspx, relative to the current page, and ends the response when
        /// Check finds no valid cookie.
        /// </summary>
        public static void CheckLoginAndRedirect()
        {
            if (Check() == null)
            {
                HttpContext.Current.Response.Redirect("adminlogin.aspx");
                HttpContext.Current.Response.End();
            }
        }

        /// <summary>
        /// Sends the cookie back with empty values and an expiry a year in the past, so the browser
        /// discards it.
        /// </summary>
        public static void  Logout()
        {
            HttpCookie hc = HttpContext.Current.Request.Cookies[CookieName];
            if (hc == null)
            {
                return;
            }

           
            hc.Values["username"] = string.Empty;
            hc.Values["auth"] = string.Empty;
            hc.Values["expires"] = string.Empty;
            hc.Expires=DateTime.Now.AddYears(-1);
            HttpContext.Current.Response.AppendCookie(hc);
        }

        /// <summary>
        /// expires is in minutes; 0 or less leaves Expires unset, giving a cookie that lasts only
        /// for the browser session.
        /// </summary>
        protected static void WriteUserCookie(MemberInfo info, int expires)
        {
            HttpCookie hc = new HttpCookie(CookieName);
            hc.Values["username"] = HttpUtility.UrlEncode(info.membername);
            // The auth code is built from the raw name, which matches Check because Check decodes
            // the name before rebuilding it.
            hc.Values["auth"] = BuildAuthCode(info.membername);
            hc.Values["expires"] = expires.ToString();
            if (expires > 0)
            {
                hc.Expires = DateTime.Now.AddMinutes(expires);
            }
            HttpContext.Current.Response.AppendCookie(hc);
        }

        public static void WriteCHInfoToCookie(string info)
        {
            // Starts from the incoming cookie when there is one, so its login values are sent back
            // along with znschinfo; otherwise a new cookie carries only this value.
            HttpCookie hc = HttpContext.Current.Request.Cookies[CookieName] ?? new HttpCookie(CookieName);
            hc.Values["znschinfo"] = info;
            HttpContext.Current.Response.AppendCookie(hc);
        }

        public static string GetCHInfoFromCookie()
        {
            HttpCookie hc = HttpContext.Current.Request.Cookies[CookieName];
            if(hc==null)
            {
                return "";
            }
            // Returns null if the cookie exists but has no znschinfo value.
            return hc.Values["znschinfo"];
        }

        /// <summary>
        /// The auth code is Utils.MD5 of "se", the username and the salt; the configured salt is
        /// used only when it has two or more characters.
        /// </summary>
        protected static string BuildAuthCode(string username)
        {
            SettingInfo setting = SettingFactory.Get();
            if (setting.LoginCookieSalt.Length > 1)
            {
                return Utils.MD5("se" + username + setting.LoginCookieSalt);
            }
            // No salt (or a one-character one) is configured: a random one made at start is used,
            // so a login lasts until the site restarts.
            return Utils.MD5("se" + username + DefaultCookieSalt);
        }

        static string CookieName = "nortafensitesearch";
        static readonly string DefaultCookieSalt = Guid.NewGuid().ToString("N");
        
    }

    /// <summary>
    /// Carries the username of a member whose cookie passed Check.
    /// </summary>
    public class LoginMember
    {
        string _username = string.Empty;
        public LoginMember(string username)
        {
            this.username=username;
        }

        public string username
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
            }
        }
        

    }
}
