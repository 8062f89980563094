// Stand-in for Lucene.Net 2.x (Lucene.Net.Index.Term), handed on to a Lucene.Net 4.8 Term.
extern alias LN48;

using L48Index = LN48::Lucene.Net.Index;

namespace Lucene.Net.Index
{
    /// <summary>
    /// A word of text in a field.
    /// </summary>
    public sealed class Term
    {
        private readonly string field;
        private readonly string text;

        public Term(string fld, string txt)
        {
            field = fld;
            text = txt;
        }

        public string Field()
        {
            return field;
        }

        public string Text()
        {
            return text;
        }

        internal L48Index.Term ToLucene48()
        {
            return new L48Index.Term(field, text);
        }
    }
}
