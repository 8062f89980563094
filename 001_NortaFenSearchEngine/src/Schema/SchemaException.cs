/*
 * Base schema error, thrown by GetField and used to wrap LoadConfig failures.
 */
using System;

namespace NortaFen.SearchEngine.Schema
{
    public class SchemaException : Exception
    {
        public SchemaException(string message) : base(message) { }
    }
}
