/*
 * A highlighter formatter that returns every token group's text unchanged, scored or not, so the
 * highlighter yields plain fragments; SearchHighlight builds one with no tags and inserts its own
 * markers afterwards.
 */
using Lucene.Net.Highlight;

namespace NortaFen.SearchEngine.Search
{
    public class SpaceCharFormatter : Formatter
    {
        internal string preTag = "";
        internal string postTag = "";

        public SpaceCharFormatter(string preTag, string postTag) : base() //调用父类的构造函数 这里不写 会执行父类的构造函数 默认是执行父类的无参构造函数
        {
            this.preTag = preTag;
            this.postTag = postTag;
        }

        public SpaceCharFormatter()
        {
            this.preTag = "";
            this.postTag = "";
        }

        public virtual System.String HighlightTerm(System.String originalText, TokenGroup tokenGroup)
        {
            if (tokenGroup.GetTotalScore() > 0)
            {
                System.Text.StringBuilder returnBuffer = new System.Text.StringBuilder();
                returnBuffer.Append(originalText);
                return returnBuffer.ToString();
            }
            return originalText;
        }
    }
}
