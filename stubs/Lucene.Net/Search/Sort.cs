// Stand-in for Lucene.Net 2.x (Lucene.Net.Search sorting); the stub's searchers sort the hits themselves.
using System;
using System.Globalization;
using Lucene.Net.Index;

namespace Lucene.Net.Search
{
    /// <summary>
    /// Order of the hits: by relevance (no field), or by one field.
    /// </summary>
    public class Sort
    {
        internal readonly SortField Field;

        /// <summary>By score, best first, then by document number.</summary>
        public Sort()
        {
        }

        public Sort(SortField field)
        {
            Field = field;
        }
    }

    /// <summary>
    /// A field to sort by. INT, FLOAT and STRING read each document's term of the field (the last
    /// in text order if it has several): numbers parsed from the text, a missing one counting as
    /// 0; a missing string sorts first. Ties keep document number order, also when reversed.
    /// </summary>
    public class SortField
    {
        public const int STRING = 3;
        public const int INT = 4;
        public const int FLOAT = 5;
        public const int CUSTOM = 9;

        internal readonly string Field;
        internal readonly int Type;
        internal readonly bool Reverse;
        internal readonly SortComparatorSource Factory;

        public SortField(string field, int type, bool reverse)
        {
            Field = field;
            Type = type;
            Reverse = reverse;
        }

        public SortField(string field, SortComparatorSource comparator, bool reverse)
        {
            Field = field;
            Type = CUSTOM;
            Reverse = reverse;
            Factory = comparator;
        }

        internal ScoreDocComparator NewComparator(IndexReader reader)
        {
            return Factory != null ? Factory.NewComparator(reader, Field) : new FieldValueComparator(reader, Field, Type);
        }
    }

    public interface SortComparatorSource
    {
        ScoreDocComparator NewComparator(IndexReader reader, string fieldname);
    }

    public interface ScoreDocComparator
    {
        int Compare(ScoreDoc i, ScoreDoc j);

        IComparable SortValue(ScoreDoc i);

        int SortType();
    }

    /// <summary>
    /// A hit: document number (of the whole searcher) and score.
    /// </summary>
    public class ScoreDoc
    {
        public int doc;
        public float score;

        public ScoreDoc(int doc, float score)
        {
            this.doc = doc;
            this.score = score;
        }
    }

    /// <summary>
    /// Compares documents by their INT, FLOAT or STRING value of a field.
    /// </summary>
    internal sealed class FieldValueComparator : ScoreDocComparator
    {
        private readonly IComparable[] values;
        private readonly int type;

        internal FieldValueComparator(IndexReader reader, string field, int type)
        {
            this.type = type;
            values = new IComparable[reader.MaxDoc()];
            if (type != SortField.STRING)
            {
                IComparable zero = Parse("0");
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = zero;
                }
            }
            TermEnum termEnum = reader.Terms(new Term(field, ""));
            TermDocs termDocs = reader.TermDocs();
            for (Term term = termEnum.Term(); term != null && term.Field() == field; term = termEnum.Next() ? termEnum.Term() : null)
            {
                IComparable value = Parse(term.Text());
                termDocs.Seek(termEnum);
                while (termDocs.Next())
                {
                    values[termDocs.Doc()] = value;
                }
            }
        }

        private IComparable Parse(string text)
        {
            switch (type)
            {
                case SortField.INT:
                    return int.Parse(text, CultureInfo.InvariantCulture);
                case SortField.FLOAT:
                    return float.Parse(text, CultureInfo.InvariantCulture);
                default:
                    return text;
            }
        }

        public int Compare(ScoreDoc i, ScoreDoc j)
        {
            IComparable a = values[i.doc];
            IComparable b = values[j.doc];
            if (a == null)
            {
                return b == null ? 0 : -1;
            }
            if (b == null)
            {
                return 1;
            }
            return type == SortField.STRING ? string.CompareOrdinal((string)a, (string)b) : a.CompareTo(b);
        }

        public IComparable SortValue(ScoreDoc i)
        {
            return values[i.doc];
        }

        public int SortType()
        {
            return type;
        }
    }
}
