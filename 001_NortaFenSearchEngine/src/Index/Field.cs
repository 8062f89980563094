/*
 * Describes one index field: its name, value type, index and store modes, highlight and in-result
 * flags, boost and summary length. Every constructor chains into the eight-argument one, which
 * assigns all properties, so the defaults (boost 1, summary length 100) come from the shorter
 * overloads and not from the field initializers. Instances are plain mutable holders: SchemaEntry
 * keys them by Name, and Schemaer.LoadConfig builds them from XML attributes.
 */
using System;
using System.Diagnostics;

namespace NortaFen.SearchEngine.Index
{
    /// <summary>索引“字段”</summary>
    [Serializable]
    [DebuggerDisplay("{name}, {valueType}, {storeType}, {indexType}")]
    public class Field
    {
        public const string DOCID_FIELDNAME = "SearchEngineIndexDOCID_FIELDNAME";

        public const string SCORE_FIELDNAME = "SearchEngineIndexSCORE_FIELDNAME";

        private FieldIndexType indexType;
        private bool isInResult;
        private bool isHighlight;
        private string name;
        private FieldStoreType storeType;
        private FieldValueType valueType;


        /// <summary>字段构造函数。缺省构造函数中指定的参数: FieldValueType.String，FieldIndexType.UnTokenized，FieldStoreType.Yes，isHighlight=false，isInResult=true </summary>
        /// <param name="name">字段名称</param>
        public Field(string name)
            : this(name, FieldValueType.String, FieldIndexType.UnTokenized, FieldStoreType.Yes, false, true)
        {
        }

        /// <summary>字段构造函数。isHighlight=false、isInResult=true </summary>
        /// <param name="name">字段名称</param>
        /// <param name="valueType">字段值类型</param>
        /// <param name="indexType">字段索引类型</param>
        /// <param name="storeType">字段存储类型</param>
        public Field(string name, FieldValueType valueType, FieldIndexType indexType, FieldStoreType storeType)
            : this(name, valueType, indexType, storeType, false, true)
        {
        }

        /// <summary>字段构造函数</summary>
        /// <param name="name">字段名称</param>
        /// <param name="valueType">字段值类型</param>
        /// <param name="indexType">字段索引类型</param>
        /// <param name="storeType">字段存储类型</param>
        /// <param name="isHighlight">是否高亮</param>
        /// <param name="isInResult">是否在结果中显示</param>
        public Field(string name, FieldValueType valueType, FieldIndexType indexType, FieldStoreType storeType, bool isHighlight, bool isInResult) : this(name, valueType, indexType, storeType, isHighlight, isInResult, 1f, 100) { }

        /// <summary>字段构造函数</summary>
        /// <param name="name">字段名称</param>
        /// <param name="valueType">字段值类型</param>
        /// <param name="indexType">字段索引类型</param>
        /// <param name="storeType">字段存储类型</param>
        /// <param name="isHighlight">是否高亮</param>
        /// <param name="isInResult">是否在结果中显示</param>
        public Field(string name, FieldValueType valueType, FieldIndexType indexType, FieldStoreType storeType, bool isHighlight, bool isInResult, float boost) : this(name, valueType, indexType, storeType, isHighlight, isInResult, boost, 100) { }

        /// <summary>字段构造函数</summary>
        /// <param name="name">字段名称</param>
        /// <param name="valueType">字段值类型</param>
        /// <param name="indexType">字段索引类型</param>
        /// <param name="storeType">字段存储类型</param>
        /// <param name="isHighlight">是否高亮</param>
        /// <param name="isInResult">是否在结果中显示</param>
        public Field(string name, FieldValueType valueType, FieldIndexType indexType, FieldStoreType storeType, bool isHighlight, bool isInResult, float boost, int summaryLength)
        {
            // Assigns through the properties, none of which check their value, so a null name, a
            // zero or negative summary length or any boost is stored as given.
            this.Name = name;
            this.ValueType = valueType;
            this.IndexType = indexType;
            this.StoreType = storeType;
            this.IsHighlight = isHighlight;
            this.IsInResult = isInResult;
            // Overwrites the initial value of boost, so the constructor chain is the only source
            // of defaults; for example, new Field("title") ends here with boost 1f and
            // summaryLength 100.
            this.Boost = boost;
            this.SummaryLength = summaryLength;
        }

        private float boost = 1f;

        /// <summary>在此字段上的权重值</summary>
        public float Boost
        {
            get { return boost; }
            // Stored unchanged; the value round-trips through SaveConfig and LoadConfig using the
            // invariant culture, so 1.5 is written and read back as "1.5".
            set { boost = value; }
        }



        /// <summary>字段的索引类型</summary>
        public FieldIndexType IndexType
        {
            get { return indexType; }
            // LoadConfig maps the indextype strings no, tokenized and untokenized to this; any
            // other string becomes NO.
            set { indexType = value; }
        }
        /// <summary>字段是否可作为结果返回</summary>
        public bool IsInResult
        {
            // LoadConfig sets this false only when the inresult attribute is exactly "no"; a
            // missing attribute or any other value gives true.
            get { return isInResult; }
            set { isInResult = value; }
        }

        /// <summary>字段是否高亮</summary>
        public bool IsHighlight
        {
            // LoadConfig sets this false only for highlight="no", so a missing attribute yields
            // true.
            get { return isHighlight; }
            set { isHighlight = value; }
        }

        /// <summary>字段名称</summary>
        public string Name
        {
            get { return name; }
            // Changing Name after the field is in a SchemaEntry does not re-key
            // SchemaEntry.Fields; the dictionary keeps the name that was current when AddField
            // ran.
            set { name = value; }
        }


        /// <summary>字段存储方法</summary>
        public FieldStoreType StoreType
        {
            get { return storeType; }
            // LoadConfig maps yes, no and compress and turns any other string into No; SaveConfig
            // writes the lowercased enum name, so Compress is stored as "compress".
            set { storeType = value; }
        }

        private int summaryLength = 100;

        /// <summary>高亮字段的摘要长度</summary>
        public int SummaryLength
        {
            // SaveConfig writes this value only for fields that have IsHighlight set.
            get { return summaryLength; }
            set { summaryLength = value; }
        }

        /// <summary>字段的值类型:String, Integer, DateTime, Float</summary>
        public FieldValueType ValueType
        {
            get { return valueType; }
            // Schemaer.GetEntryTableSchema turns this into a DataTable column type: String to
            // string, Integer to int, Float to float and DateTime to DateTime.
            set { valueType = value; }
        }
    }
}
