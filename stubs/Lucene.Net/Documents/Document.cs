// Stand-in for Lucene.Net 2.x (Lucene.Net.Documents.Document), handed on to a Lucene.Net 4.8 Document.
extern alias LN48;

using System.Collections.Generic;
using L48Documents = LN48::Lucene.Net.Documents;

namespace Lucene.Net.Documents
{
    /// <summary>
    /// A set of fields with a boost for the whole document.
    /// </summary>
    public sealed class Document
    {
        private readonly List<Field> fields = new List<Field>();
        private float boost = 1.0f;

        public void Add(Field field)
        {
            fields.Add(field);
        }

        public void SetBoost(float boost)
        {
            this.boost = boost;
        }

        /// <summary>Returns the first field with this name, or null.</summary>
        public Field GetField(string name)
        {
            foreach (Field field in fields)
            {
                if (field.Lucene48.Name == name)
                {
                    return field;
                }
            }
            return null;
        }

        /// <summary>
        /// The 4.8 document. 4.8 has no document boost, so it goes on every indexed field (2.x
        /// multiplied it into each field's norm too).
        /// </summary>
        internal L48Documents.Document ToLucene48()
        {
            L48Documents.Document doc = new L48Documents.Document();
            foreach (Field field in fields)
            {
                if (field.Lucene48.IndexableFieldType.IsIndexed)
                {
                    field.Lucene48.Boost = boost;
                }
                doc.Add(field.Lucene48);
            }
            return doc;
        }

        /// <summary>A document made of the stored fields of a 4.8 document.</summary>
        internal static Document FromLucene48(L48Documents.Document stored)
        {
            Document doc = new Document();
            foreach (LN48::Lucene.Net.Index.IIndexableField field in stored.Fields)
            {
                doc.Add(new Field(field.Name, field.GetStringValue(), Field.Store.YES, Field.Index.NO));
            }
            return doc;
        }
    }
}
