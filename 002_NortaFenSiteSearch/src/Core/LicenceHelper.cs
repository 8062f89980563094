/*
 * Decides whether the configured licence grants the commercial edition for the current request's
 * host. The licence is decrypted with HashHelper and split on "|" into four parts: host, edition,
 * hash and timestamp. Any failure yields Free.
 */
using System;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using NortaFen.SearchEngine.Utils;
namespace NortaFen.SiteSearch.Core
{
    //(URL | Version | MD5(URL + Version) |TimeStamp)
    public class LicenceHelper
    {

        public static LicenceVersion Check()
        {
            // Collapses any result other than Commercial to Free.
            LicenceVersion ver = Check(SettingFactory.Get().Licence);
            if (ver == LicenceVersion.Commercial)
            {
                return ver;
            }
            return LicenceVersion.Free;
        }

        public static LicenceVersion Check(string licence)
        {
            try
            {
                string licenceStr = licence;                
                // Needs HttpContext.Current; outside a request the exception is caught and the
                // result is Free.
                string host = HttpContext.Current.Request.Url.Host.ToLower();
                if (string.IsNullOrEmpty(licenceStr))
                {
                    return LicenceVersion.Free;
                }
                string ss = HashHelper.Decrypt(licenceStr, HashHelper.myKey);
                string[] items = ss.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                if (items.Length != 4)
                {
                    return LicenceVersion.Free;
                }                
                string md5Hash = Utils.MD5(items[0] + items[1]);
                // The host check is a substring match, so a licence host also matches its
                // subdomains. The hash must equal the MD5 of the first two parts.
                if (host.IndexOf(items[0]) >= 0 && md5Hash == items[2] && items[1] == "commercial")
                {
                    return LicenceVersion.Commercial;
                }
            }
            catch { }
            return LicenceVersion.Free;
        }

        /// <summary>
        /// Has no error handling: an empty or malformed licence throws instead of returning a
        /// default.
        /// </summary>
        public static DateTime GetLicenceDate()
        {
            return Utils.TimestampToDate(int.Parse(HashHelper.Decrypt(SettingFactory.Get().Licence, HashHelper.myKey).Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries)[3]));
        }
        /// <summary>
        /// Uses the settings file's creation date as the start date.
        /// </summary>
        public static DateTime GetSEStartDate()
        {
            return SettingFactory.GetConfigCreateDate();
        }
    }
}
