/*
 * Exceptions for field errors: FieldNameEmptyException and FieldNotExistsException derive from
 * FieldException, so a single catch of FieldException covers both, and each subclass carries a
 * fixed message.
 */
using System;

namespace NortaFen.SearchEngine.Index
{
    [Serializable]
    public class FieldException : Exception
    {
        public FieldException(string message) : base(message) { }
    }

    [Serializable]
    public class FieldNameEmptyException : FieldException
    {
        public FieldNameEmptyException()
            : base("字段名为空")
        {
        }
    }
    [Serializable]
    public class FieldNotExistsException : FieldException
    {
        public FieldNotExistsException()
            : base("字段不存在")
        {
        }
    }

}
