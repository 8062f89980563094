/*
 * Tet fills a new StringBuilder with a literal and then discards it.
 */
using System.Linq;
using System.Text;

namespace NortaFen.SearchEngine.Utils
{
    public class SqlDmoHelper
    {
        public void Tet()
        {
            StringBuilder mystr = new StringBuilder();
            mystr.Length = 0;
            mystr.Append("ddd");
        }
    }
}
