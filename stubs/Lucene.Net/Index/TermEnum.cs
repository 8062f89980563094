// Stand-in for Lucene.Net 2.x (Lucene.Net.Index.TermEnum), handed on to Lucene.Net 4.8's TermsEnum.
extern alias LN48;

using System.Collections.Generic;
using L48Index = LN48::Lucene.Net.Index;
using LN48::Lucene.Net.Util;

namespace Lucene.Net.Index
{
    /// <summary>
    /// The terms of a reader from a given term on, ordered by field name and then by text, as in
    /// 2.x. Term returns null once the terms are used up.
    /// </summary>
    public sealed class TermEnum
    {
        private readonly L48Index.Fields fields;
        private readonly List<string> fieldNames = new List<string>();
        private int fieldIndex;
        private L48Index.TermsEnum current;
        private Term term;

        internal TermEnum(L48Index.IndexReader reader, Term start)
        {
            fields = L48Index.MultiFields.GetFields(reader);
            if (fields != null)
            {
                foreach (string name in fields)
                {
                    if (string.CompareOrdinal(name, start.Field()) >= 0)
                    {
                        fieldNames.Add(name);
                    }
                }
            }
            fieldNames.Sort(string.CompareOrdinal);
            fieldIndex = -1;
            while (NextField())
            {
                if (fieldNames[fieldIndex] != start.Field())
                {
                    if (current.MoveNext())
                    {
                        break;
                    }
                }
                else if (current.SeekCeil(new BytesRef(start.Text())) != L48Index.TermsEnum.SeekStatus.END)
                {
                    break;
                }
            }
            SetTerm();
        }

        /// <summary>The 4.8 terms enum positioned on the current term, or null at the end.</summary>
        internal L48Index.TermsEnum Current
        {
            get
            {
                return term == null ? null : current;
            }
        }

        public Term Term()
        {
            return term;
        }

        public bool Next()
        {
            if (term == null)
            {
                return false;
            }
            if (!current.MoveNext())
            {
                while (NextField() && !current.MoveNext())
                {
                }
            }
            SetTerm();
            return term != null;
        }

        public void Close()
        {
        }

        /// <summary>Moves to the next field that has terms; false when there is none.</summary>
        private bool NextField()
        {
            current = null;
            while (++fieldIndex < fieldNames.Count)
            {
                L48Index.Terms terms = fields.GetTerms(fieldNames[fieldIndex]);
                if (terms != null)
                {
                    current = terms.GetEnumerator();
                    return true;
                }
            }
            return false;
        }

        private void SetTerm()
        {
            term = current == null ? null : new Term(fieldNames[fieldIndex], current.Term.Utf8ToString());
        }
    }
}
