/*
 * Schema errors with fixed or custom messages; both derive from SchemaException, and LoadConfig
 * throws SchemaEntryValidateException when the XML fails XSD validation.
 */
namespace NortaFen.SearchEngine.Schema
{
    public class SchemaEntryNameEmptyException : SchemaException
    {
        public SchemaEntryNameEmptyException()
            : base("配置项名为空")
        {
        }
    }

    public class SchemaEntryValidateException : SchemaException
    {
        public SchemaEntryValidateException() : base("配置项验证出错") { }
        public SchemaEntryValidateException(string message) : base(message) { }
    }
}
