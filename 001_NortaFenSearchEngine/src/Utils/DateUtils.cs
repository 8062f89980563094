/*
 * Converts between DateTime and the sortable strings written by Lucene's DateTools. DateToString
 * maps the local Resolution enum to DateTools.Resolution and formats at that precision.
 * StringToDate parses such a string back, and CustomRangeFilter and DateSortComparatorSource use
 * it on indexed terms.
 */
using System;
using Lucene.Net.Documents;

namespace NortaFen.SearchEngine.Utils
{
    /// <summary>
    /// 用于转换 DateTime格式 到 Lucene可以识别的 格式
    /// </summary>
    internal sealed class DateUtils 
    {
        public enum Resolution { YEAR=0,MONTH=1,DAY=2,HOUR=3,MINUTE=4,SECOND=5,MILLISECOND=6 };

        public static string DateToString(DateTime date, Resolution resolution)
        {
            return DateTools.DateToString(date, GetLuceneResolution(resolution));
        }

        public static DateTime StringToDate(string dateString) 
        {
            return DateTools.StringToDate(dateString);
        }

        /// <summary>
        /// 匹配枚举类型
        /// </summary>
        /// <param name="resolution"></param>
        /// <returns></returns>
        private static DateTools.Resolution GetLuceneResolution(Resolution resolution) 
        {

            switch (resolution)
            { 
                case Resolution.YEAR : return DateTools.Resolution.YEAR;
                case Resolution.MONTH : return DateTools.Resolution.MONTH;
                case Resolution.DAY : return DateTools.Resolution.DAY;
                case Resolution.HOUR : return DateTools.Resolution.HOUR;
                case Resolution.MINUTE : return DateTools.Resolution.MINUTE;
                case Resolution.SECOND : return DateTools.Resolution.SECOND;
                case Resolution.MILLISECOND : return DateTools.Resolution.MILLISECOND;

                // A value outside the seven named members, possible only by casting an integer,
                // falls back to the finest precision.
                default:
                    return DateTools.Resolution.MILLISECOND;
            }
        }
    }
}
