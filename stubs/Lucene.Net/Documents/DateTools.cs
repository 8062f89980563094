// Stand-in for Lucene.Net 2.x (Lucene.Net.Documents.DateTools), handed on to Lucene.Net 4.8's DateTools.
extern alias LN48;

using System;
using L48Documents = LN48::Lucene.Net.Documents;

namespace Lucene.Net.Documents
{
    /// <summary>
    /// Dates as strings of the form yyyyMMddHHmmssfff (cut to the resolution), whose text order
    /// is date order. As in Lucene.Net 2.x, the clock time is written as it is, without time zone
    /// conversion, and read back as the same clock time (DateTimeKind.Unspecified).
    /// </summary>
    public class DateTools
    {
        public enum Resolution
        {
            YEAR,
            MONTH,
            DAY,
            HOUR,
            MINUTE,
            SECOND,
            MILLISECOND
        }

        public static string DateToString(DateTime date, Resolution resolution)
        {
            // 4.8 converts Local and Unspecified dates to UTC; marked as UTC the clock time stays.
            return L48Documents.DateTools.DateToString(DateTime.SpecifyKind(date, DateTimeKind.Utc), ToLucene48(resolution));
        }

        public static DateTime StringToDate(string dateString)
        {
            return DateTime.SpecifyKind(L48Documents.DateTools.StringToDate(dateString), DateTimeKind.Unspecified);
        }

        private static L48Documents.DateResolution ToLucene48(Resolution resolution)
        {
            switch (resolution)
            {
                case Resolution.YEAR:
                    return L48Documents.DateResolution.YEAR;
                case Resolution.MONTH:
                    return L48Documents.DateResolution.MONTH;
                case Resolution.DAY:
                    return L48Documents.DateResolution.DAY;
                case Resolution.HOUR:
                    return L48Documents.DateResolution.HOUR;
                case Resolution.MINUTE:
                    return L48Documents.DateResolution.MINUTE;
                case Resolution.SECOND:
                    return L48Documents.DateResolution.SECOND;
                default:
                    return L48Documents.DateResolution.MILLISECOND;
            }
        }
    }
}
