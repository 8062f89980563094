/*
 * Holds SEVERSION, a public static version string that is not read-only.
 */
using System.Web;

namespace NortaFen.SiteSearch.Core
{
    public class Constants
    {
        public static string SEVERSION = "6.5";
    }
}
