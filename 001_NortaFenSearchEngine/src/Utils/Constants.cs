/*
 * Holds shared constants: two resource-style names for the word dictionary and the XSD schema,
 * plus the separator and stop-word arrays that CommonUtils.IsStopword matches against.
 */
namespace NortaFen.SearchEngine.Utils
{
    public sealed class Constants
    {
        public const string WORDDICTIONARYPATH = "NortaFen.WordSegment.words.txt";
        public const string XSDSCHEMAPATH = "NortaFen.SearchEngine.Schema.schema.xsd";

        /// <summary>
        /// 如果没有定义索引项中的allowsentences=false
        /// 则调用此数组进行进行字符串分割
        /// </summary>
        public static string[] SeparatorWords = new string[] 
        { 
            " ", ",", ",", "。", "，",";","：","；","!","！","?","？","(",")","（","）","《","》",
            "【","】","=","{","}","『","』","～","·","◎","￥","※","×","§","＆","＊","／","＜","＞","＼"         
        };

        /// <summary>
        /// 系统停词(语气助词)之类的词
        /// </summary>
        public static string[] StopWords = new string[]
        {
            "的","了","在","是","我","有","和","就","不","人","都","一","上","也","很","到","说","要","去","你","会","着","看","好","这"
        };
    }
}
