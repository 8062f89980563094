/*
 * Restricts Lucene search results to documents whose term in one field lies between optional lower
 * and upper bounds. The bounds are compared as text, integers, floats or dates, according to the
 * field's value type. Bits walks the field's terms in index order and tests each one against the
 * bounds with Compare. For every term that passes, it sets the bit of each document holding that
 * term. A null bound leaves that side open, and the include flags decide whether a term equal to a
 * bound counts.
 */
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using System;
using System.Collections;
using NortaFen.SearchEngine.Index;
using NortaFen.SearchEngine.Utils;

namespace NortaFen.SearchEngine.Search
{
    class CustomRangeFilter : Filter
    {
        private String fieldName;
        private String lowerTerm;
        private String upperTerm;
        private bool includeLower;
        private bool includeUpper;

        private FieldValueType valueType;

        public CustomRangeFilter(String fieldName, String lowerTerm, String upperTerm, FieldValueType valueType)
            : this(fieldName, lowerTerm, upperTerm, valueType, true, true) { }

        public CustomRangeFilter(String fieldName, String lowerTerm, String upperTerm, FieldValueType valueType, bool includeLower, bool includeUpper)
        {
            // fieldName must not be null, since String.Intern throws ArgumentNullException on
            // null; a null bound stays null and leaves that side unbounded.
            this.fieldName = String.Intern(fieldName);
            this.lowerTerm = lowerTerm == null ? null : String.Intern(lowerTerm);
            this.upperTerm = upperTerm == null ? null : String.Intern(upperTerm);
            this.includeLower = includeLower;
            this.includeUpper = includeUpper;
            this.valueType = valueType;
        }

        public override BitArray Bits(IndexReader reader)
        {
            //BitArray是一个位图（bitmap）,它内部有个int[]，每一个int32都存有32个bit的信息
            BitArray bits = new BitArray((reader.MaxDoc() % 64 == 0 ? reader.MaxDoc() / 64 : reader.MaxDoc() / 64 + 1) * 64);

            // For text the enumerator starts at the first term at or after lowerTerm. Other value
            // types do not follow text order ("10" comes before "9"), so they start at the
            // field's first term, as does a range with no lower bound.
            TermEnum enumerator = (lowerTerm != null && (valueType == FieldValueType.String || valueType == FieldValueType.Text) ? reader.Terms(new Term(fieldName, lowerTerm)) : reader.Terms(new Term(fieldName, "")));

            try
            {
                // No term at or after the start position means nothing can match, so an all-false
                // bitmap is returned.
                if (enumerator.Term() == null)
                {
                    return bits;
                }

                bool checkLower = false;
                if (!includeLower) // make adjustments to set to exclusive
                    checkLower = true;

                TermDocs termDocs = reader.TermDocs();
                try
                {
                    do
                    {
                        Term term = enumerator.Term();
                        // Terms are ordered by field first, so the first term from another field
                        // ends the walk.
                        if (term != null && term.Field().Equals(fieldName))
                        {
                            // Every term is compared with the lower bound; when checkLower is set
                            // (exclusive bound), a term equal to lowerTerm is skipped too.
                            if (lowerTerm == null || Compare(term.Text(), lowerTerm) > (checkLower ? 0 : -1))
                            {
                                bool inRange = true;
                                // A term above the upper bound only skips that term, and the walk
                                // goes on to the field's last term; numeric and date values need
                                // this because their text order differs from their value order.
                                if (upperTerm != null)
                                {
                                    int compare = Compare(upperTerm, term.Text());
                                    /* if beyond the upper term, or is exclusive and
                                     * this is equal to the upper term, break out */
                                    if ((compare < 0) || (!includeUpper && compare == 0))
                                    {
                                        inRange = false;
                                    }
                                }
                                if (inRange)
                                {
                                    // Seek positions termDocs on this term; each Next yields one
                                    // document containing it, and that document's bit is set.
                                    termDocs.Seek(enumerator.Term());
                                    while (termDocs.Next())
                                    {
                                        bits.Set(termDocs.Doc(), true);
                                    }
                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    while (enumerator.Next());
                }
                finally
                {
                    termDocs.Close();
                }
            }
            finally
            {
                enumerator.Close();
            }
            return bits;
        }

        /// <summary>
        /// Returns negative, zero or positive like CompareTo. For dates, if str1 is accepted by
        /// DateTime.TryParse it is read with DateTime.Parse and str2 with DateUtils.StringToDate;
        /// otherwise the roles swap. Float and Integer values are parsed with the current culture
        /// and throw FormatException on non-numeric text. String, Text and any other type use
        /// culture-sensitive string comparison.
        /// </summary>
        private int Compare(String str1, String str2)
        {
            switch (valueType)
            {
                case FieldValueType.DateTime:
                    DateTime dtTemp;
                    if (DateTime.TryParse(str1, out dtTemp))
                    {
                        return DateTime.Parse(str1).CompareTo(DateUtils.StringToDate(str2));
                    }
                    else
                    {
                        return DateUtils.StringToDate(str1).CompareTo(DateTime.Parse(str2));
                    }
                case FieldValueType.Float:
                    return float.Parse(str1).CompareTo(float.Parse(str2));
                case FieldValueType.Integer:
                    return int.Parse(str1).CompareTo(int.Parse(str2));
                case FieldValueType.Text:
                default:
                    return str1.CompareTo(str2);

            }
            
        }



    }
}
