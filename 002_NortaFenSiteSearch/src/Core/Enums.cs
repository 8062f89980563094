namespace NortaFen.SiteSearch.Core
{
    /// <summary>
    /// Only Commercial unlocks keyword import and the A–Z list builder; Free and Try are both
    /// turned away.
    /// </summary>
    public enum LicenceVersion
    {
        /// <summary>
        /// 免费版
        /// </summary>
        Free = 0,
        /// <summary>
        /// 商业版
        /// </summary>
        Commercial = 1,
        Try = 2,
    }

    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum SqlDataType
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        /// <summary>
        /// 大整型
        /// </summary>
        BigInt = 1,

        Binary = 2,

        /// <summary>
        /// 位
        /// </summary>
        Bit = 3,

        /// <summary>
        /// 字符型
        /// </summary>
        Char = 4,

        DateTime = 6,

        /// <summary>
        /// 小数型
        /// </summary>
        Decimal = 7,

        /// <summary>
        /// 浮点数
        /// </summary>
        Float = 8,

        /// <summary>
        /// 图片
        /// </summary>
        Image = 9,

        /// <summary>
        /// 整数
        /// </summary>
        Int = 10,

        Money = 11,

        /// <summary>
        /// 定长 unicode
        /// </summary>
        NChar = 12,

        NText = 13,

        NVarChar = 14,

        NVarCharMax = 15,

        Real = 16,

        SmallDateTime = 17,

        SmallInt = 18,

        SmallMoney = 19,

        /// <summary>
        /// 长文本
        /// </summary>
        Text = 20,

        Timestamp = 21,

        TinyInt = 22,

        /// <summary>
        /// 唯一标识
        /// </summary>
        UniqueIdentifier = 23,

        VarBinary = 28,

        /// <summary>
        /// 变长
        /// </summary>
        VarChar = 30,

        /// <summary>
        /// 数字
        /// </summary>
        Numeric = 35
    }
}
