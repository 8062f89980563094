/*
 * Sorts search hits by a date field. DateSortComparatorSource reads every term of the field once
 * per reader into an array indexed by document number. DateDocComparator then orders hits by
 * comparing the cached DateTime values of their documents.
 */
using System;
using Lucene.Net.Search;
using Lucene.Net.Index;
using NortaFen.SearchEngine.Utils;

namespace NortaFen.SearchEngine.Search
{
    class DateDocComparator : ScoreDocComparator
    {
        private String fieldname;

        private IComparable[] cachedValues;

        public DateDocComparator(IComparable[] cachedValues,string fieldname)
        {
            this.cachedValues = cachedValues;
            this.fieldname = String.Intern(fieldname);
        }

        /// <summary>
        /// Both hits are looked up by ScoreDoc.doc, so the array must cover every document number
        /// of the reader that produced them.
        /// </summary>
        public int Compare(ScoreDoc i, ScoreDoc j)
        {
            return cachedValues[i.doc].CompareTo(cachedValues[j.doc]);
        }

        public IComparable SortValue(ScoreDoc i)
        {
            return cachedValues[i.doc];
        }

        public int SortType()
        {
            return SortField.CUSTOM;
        }
    }

    class DateSortComparatorSource : SortComparatorSource
    {
        public ScoreDocComparator NewComparator(IndexReader reader, String field)
        {
            return new DateDocComparator(GetCustom(reader, field),field);
        }

        /// <summary>
        /// Each term is converted with DateUtils.StringToDate. A document with several terms keeps
        /// the value of the last one in term order, and a document with none keeps null.
        /// </summary>
        protected virtual IComparable[] GetCustom(IndexReader reader, String field)
        {
            IComparable[] retArray = new IComparable[reader.MaxDoc()];
            TermDocs termDocs = reader.TermDocs();
            TermEnum termEnum = reader.Terms(new Term(field, ""));
            try
            {
                do
                {
                    Term term = termEnum.Term();
                    if (term == null) break;
                    // Terms are grouped by field, so the first term of another field ends the
                    // scan.
                    if (term.Field() != field) break;
                    IComparable termval = DateUtils.StringToDate(term.Text());
                    termDocs.Seek(termEnum);
                    while (termDocs.Next())
                    {
                        retArray[termDocs.Doc()] = termval;
                    }
                } while (termEnum.Next());
            }
            finally
            {
                termDocs.Close();
                termEnum.Close();
            }
            return retArray;
        }
    }
}
