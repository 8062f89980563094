// Stand-in for Lucene.Net 2.x (Lucene.Net.Documents.Field), handed on to a Lucene.Net 4.8 Field.
extern alias LN48;

using L48Documents = LN48::Lucene.Net.Documents;

namespace Lucene.Net.Documents
{
    /// <summary>
    /// A field of a document: name, text value, and how it is stored and indexed.
    /// </summary>
    public sealed class Field
    {
        public enum Store
        {
            YES,
            NO,
            /// <summary>Stored like YES; Lucene.Net 4.8 compresses all stored fields.</summary>
            COMPRESS
        }

        public enum Index
        {
            NO,
            TOKENIZED,
            UN_TOKENIZED
        }

        public enum TermVector
        {
            NO,
            WITH_POSITIONS_OFFSETS
        }

        internal readonly L48Documents.Field Lucene48;

        public Field(string name, string value, Store store, Index index)
            : this(name, value, store, index, TermVector.NO)
        {
        }

        public Field(string name, string value, Store store, Index index, TermVector termVector)
        {
            L48Documents.FieldType type = new L48Documents.FieldType();
            type.IsStored = store != Store.NO;
            type.IsIndexed = index != Index.NO;
            type.IsTokenized = index == Index.TOKENIZED;
            type.StoreTermVectors = termVector == TermVector.WITH_POSITIONS_OFFSETS;
            type.StoreTermVectorPositions = type.StoreTermVectors;
            type.StoreTermVectorOffsets = type.StoreTermVectors;
            type.Freeze();
            // Throws, as 2.x did, for a field neither stored nor indexed, or with term vectors but
            // not indexed.
            Lucene48 = new L48Documents.Field(name, value, type);
        }

        public string StringValue()
        {
            return Lucene48.GetStringValue();
        }
    }
}
