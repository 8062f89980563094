/*
 * Enums for how an index field is indexed, stored and typed; several names are aliases sharing one
 * numeric value.
 */
namespace NortaFen.SearchEngine.Index
{
    /// <summary>字段的索引类型</summary>
    public enum FieldIndexType
    {
        /// <summary>不索引</summary>
        NO = 0,
        /// <summary>分词索引</summary>
        Tokenized = 1,
        /// <summary>不分词索引</summary>
        UnTokenized = 2,
        /// <summary>同 NO</summary>
        NoIndex = NO,
        /// <summary>同 Tokenized</summary>
        Analyzed = Tokenized,
        /// <summary>同 UnTokenized</summary>
        Index = UnTokenized
    }

    /// <summary>字段的存储类型</summary>
    public enum FieldStoreType
    {
        Yes,
        No,
        Compress
    }

    /// <summary>字段的值类型</summary>
    public enum FieldValueType
    {
        String = 0,
        /// <summary>同 Integer</summary>
        Int = 1,
        /// <summary>
        /// Same value as Int, so the two compare equal and ToString of 1 may give either name.
        /// </summary>
        Integer = 1,
        Float = 2,
        DateTime = 3,
        Text = 4
    }
}
