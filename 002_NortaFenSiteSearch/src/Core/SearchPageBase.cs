/*
 * Adds nothing to PageBase beyond calling its constructor.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace NortaFen.SiteSearch.Core
{
    public class SearchPageBase : PageBase
    {
        public SearchPageBase():base()
        {
            
        }
    }
}
