/*
 * Holds one named search configuration: its Field definitions keyed by name, index paths keyed by
 * site name, the fields to search, highlight tags and index-writer numbers. Schemaer.LoadConfig
 * fills an instance from XML and registers it with AddToSchemaer. After that, Schemaer.Entries
 * holds this same object, so later changes to it are visible there. Field and path lookups go
 * through the two dictionaries, and Clone gives a copy whose dictionaries can be changed without
 * touching the original.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;
using NortaFen.SearchEngine.Index;

namespace NortaFen.SearchEngine.Schema
{
    /// <summary>
    /// 搜索词典配置项
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{name}")]
    public class SchemaEntry : ICloneable
    {
        public const string DEFAULT_SCHEMAENTRY_NAME = "SearchEngine.Schema.DEFAULT_SCHEMAENTRY_NAME";

        private string name;
        /// <summary>
        /// Keyed by Field.Name at the time of AddField; there is no setter, so only Clone replaces
        /// this instance.
        /// </summary>
        private Dictionary<string, Field> fields = new Dictionary<string, Field>();
        private Dictionary<string, string> indexPaths = new Dictionary<string, string>();
        /// <summary>
        /// Null until set; LoadConfig always assigns an array, possibly empty, and SaveConfig
        /// enumerates it.
        /// </summary>
        private string[] searchFields;
        private int maxBufferedDocs = 2000;
        private int maxFieldLength = 10000;
        private int mergeFactor = 6000;
        private string highlightPostTag = @"</font>";
        private string highlightPreTag = @"<font color=red>";
        private bool useCompoundFile = true;

        /// <summary>
        /// Leaves Name null; LoadConfig uses this overload and assigns Name from the name attribute
        /// afterwards.
        /// </summary>
        public SchemaEntry()
        {
        }

        /// <summary>配置项构造函数</summary>
        /// <param name="name">配置项名称</param>
        public SchemaEntry(string name)
        {
            // Only this constructor rejects null or empty names; the Name setter accepts anything.
            if (string.IsNullOrEmpty(name))
            {
                throw new SchemaEntryNameEmptyException();
            }
            this.Name = name;
        }


        /// <summary>配置项名称</summary>              
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// 高亮语句前标记
        /// </summary>
        public string HighlightPreTag
        {
            get { return highlightPreTag; }
            set { highlightPreTag = value; }
        }

        /// <summary>
        /// 高亮语句后标记
        /// </summary>
        public string HighlightPostTag
        {
            get { return highlightPostTag; }
            set { highlightPostTag = value; }
        }

        /// <summary>获取字段列表</summary>      
        public Dictionary<string, Field> Fields
        {
            get { return fields; }
        }

        /// <summary>获取或设置索引文件存储路径</summary>
        public Dictionary<string, string> IndexPaths
        {
            get { return indexPaths; }
            set { indexPaths = value; }
        }

        /// <summary>
        /// 每个字段的最大字段长度,超出此长度之后的词被忽略
        /// </summary>
        public int MaxFieldLength
        {
            get { return maxFieldLength; }
            set { maxFieldLength = value; }
        }

        /// <summary>
        /// 内存中暂存的document数量
        /// </summary>
        public int MaxBufferedDocs
        {
            get { return maxBufferedDocs; }
            set { maxBufferedDocs = value; }
        }

        /// <summary>
        /// 合并文件夹中的段的频率,值小则速度慢而且不容易发生文件的锁定(lock)
        /// </summary>
        public int MergeFactor
        {
            get { return mergeFactor; }
            set { mergeFactor = value; }
        }

        /// <summary>
        /// 索引文件是否放在一个
        /// </summary>
        public bool UseCompoundFile
        {
            get { return useCompoundFile; }
            set { useCompoundFile = value; }
        }

        /// <summary>
        /// 搜索的字段集合
        /// </summary>
        public string[] SearchFields
        {
            get { return searchFields; }
            set { searchFields = value; }
        }

        /// <summary>
        /// 添加新的索引字段
        /// </summary>
        /// <param name="field">Field对象实例</param>
        public void AddField(Field field)
        {
            // A second field with an existing name is silently ignored, so the first definition
            // wins; adding "title" twice keeps the first Field object.
            if (!this.FieldExists(field.Name))
                this.Fields.Add(field.Name, field);
        }

        /// <summary>添加新的索引字段</summary>      
        public void AddFields(params Field[] fields)
        {
            foreach (Field f in fields)
            {
                this.AddField(f);
            }
        }

        /// <summary>
        ///  添加搜索路径。如果索引路径是站点共用的，则指定 name,path 对进行添加
        /// </summary>
        /// <param name="name">name name为站点名</param>
        /// <param name="path">path为索引路径</param>
        public void AddIndexPath(string name, string path)
        {
            // Dictionary.Add throws ArgumentException on a duplicate site name; inside LoadConfig
            // that surfaces as a SchemaException.
            this.IndexPaths.Add(name, path);
        }

        /// <summary>
        /// 根据站点名返回索引存储的路径
        /// </summary>
        /// <param name="name">站点名</param>
        /// <returns></returns>
        public string GetIndexPath(string name)
        {
            // Returns null instead of throwing when the site name is unknown.
            if (this.IndexPaths.ContainsKey(name))
                return IndexPaths[name];
            return null;
        }

        /// <summary>添加此配置项到搜索引擎实例</summary>
        public void AddToSchemaer()
        {
            // Registers this instance, not a copy; if an entry with the same name is already
            // registered, Schemaer keeps the old one and this call has no effect.
            Schemaer.AddEntry(this);
        }

        /// <summary>清除配置项的字段</summary>
        public void ClearFields()
        {
            // Leaves SearchFields and IndexPaths untouched.
            this.Fields.Clear();
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>开辟一块内存克隆对象的副本</summary>       
        public SchemaEntry Clone()
        {
            // MemberwiseClone copies the scalars and the SearchFields array reference. The two
            // dictionaries are then rebuilt, so adds and removes on the clone do not affect the
            // original, but both objects still share the same Field objects and SearchFields
            // array.
            SchemaEntry entry = (SchemaEntry)this.MemberwiseClone();
            entry.fields = new Dictionary<string, Field>(this.fields);
            entry.indexPaths = new Dictionary<string, string>(this.indexPaths);
            return entry;
        }

        /// <summary>检查指定字段名是否存在</summary>
        public bool FieldExists(string name)
        {
            return this.Fields.ContainsKey(name);
        }

        /// <summary> 返回指定字段名的字段</summary>
        public Field GetField(string name)
        {
            // Throws SchemaException naming the missing field, whereas FieldExists just reports
            // false.
            if (!this.FieldExists(name))
                throw new SchemaException(string.Format("索引字段 {0} 不存在", name));

            return Fields[name];
        }

        /// <summary>移除指定的字段</summary>
        public void RemoveField(string name)
        {
            // Removing a name that is not present has no effect.
            this.Fields.Remove(name);
        }

    }
}
