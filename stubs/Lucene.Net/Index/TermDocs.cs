// Stand-in for Lucene.Net 2.x (Lucene.Net.Index.TermDocs), handed on to Lucene.Net 4.8's DocsEnum.
extern alias LN48;

using L48Index = LN48::Lucene.Net.Index;
using L48Search = LN48::Lucene.Net.Search;
using LN48::Lucene.Net.Util;

namespace Lucene.Net.Index
{
    /// <summary>
    /// The live documents holding a term, as document numbers of the whole reader.
    /// </summary>
    public sealed class TermDocs
    {
        private readonly L48Index.IndexReader reader;
        private readonly IBits liveDocs;
        private L48Index.DocsEnum docs;

        internal TermDocs(L48Index.IndexReader reader)
        {
            this.reader = reader;
            liveDocs = L48Index.MultiFields.GetLiveDocs(reader);
        }

        public void Seek(Term term)
        {
            docs = L48Index.MultiFields.GetTermDocsEnum(reader, liveDocs, term.Field(), new BytesRef(term.Text()));
        }

        public void Seek(TermEnum termEnum)
        {
            L48Index.TermsEnum current = termEnum.Current;
            docs = current == null ? null : current.Docs(liveDocs, null);
        }

        public bool Next()
        {
            return docs != null && docs.NextDoc() != L48Search.DocIdSetIterator.NO_MORE_DOCS;
        }

        public int Doc()
        {
            return docs.DocID;
        }

        public void Close()
        {
        }
    }
}
