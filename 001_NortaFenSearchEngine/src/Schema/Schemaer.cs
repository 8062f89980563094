/*
 * Keeps the process-wide search configuration in static members: a registry of SchemaEntry objects
 * keyed by name, plus global settings such as the analyzer, Lucene lock folder, extension
 * dictionary path and word segmentation mode. LoadConfig clears the registry, reads an XML file
 * validated against an XSD embedded in the assembly, builds one SchemaEntry per schemaentry
 * element and registers each through SchemaEntry.AddToSchemaer. It then picks the analyzer from
 * the segmentation mode. SaveConfig writes the registry back in the same element and attribute
 * layout, and the private Get*Type helpers turn the lowercase attribute strings back into enum
 * values. All this state is shared by every caller in the process.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Store;
using NortaFen.SearchEngine.Analysis;
using NortaFen.SearchEngine.Index;
using NortaFen.SearchEngine.Search;
using NortaFen.SearchEngine.Utils;

namespace NortaFen.SearchEngine.Schema
{
    /// <summary>
    /// 搜索配置管理器，包含“配置项”和“自定义词典”
    /// </summary>
    [Serializable]
    public sealed class Schemaer
    {
        public static readonly string ALL_CONFIG_FIELDNAME = "all";
        /// <summary>
        /// Starts as ChineseAnalyzer; LoadConfig replaces it after a successful load, and the
        /// setter accepts any other analyzer.
        /// </summary>
        private static Analyzer analyzer = new ChineseAnalyzer();
        /// <summary>
        /// Shared by all callers; entries are keyed by SchemaEntry.Name and hold references to the
        /// registered objects themselves.
        /// </summary>
        private static Dictionary<string, SchemaEntry> entries = new Dictionary<string, SchemaEntry>();


        /// <summary>获取所有配置项</summary>
        public static Dictionary<string, SchemaEntry> Entries
        {
            get { return entries; }
        }

        private static string luceneLockDir;

        /// <summary>锁文件夹：Lucene.net 的锁文件所在的文件夹</summary>
        public static string LuceneLockDir
        {
            get
            {
                // A value set here, then the app setting, takes precedence over the Lucene default
                // lock directory.
                if (!string.IsNullOrEmpty(luceneLockDir))
                    return luceneLockDir;
                if (!string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings["Lucene.Net.lockDir"]))
                    return System.Configuration.ConfigurationManager.AppSettings["Lucene.Net.lockDir"];
                return FSDirectory.LOCK_DIR;

            }
            set
            {
                // Null or empty assignments are ignored, so once a value is set, the app setting
                // and the Lucene default are no longer consulted.
                if (!string.IsNullOrEmpty(value))
                    luceneLockDir = value;
            }
        }

        /// <summary>
        /// Holds a plain number with a default of 1024; nothing in this class validates it.
        /// </summary>
        private static int maxClauseCount = 1024;

        /// <summary>
        /// 与 Lucene.net 的 BooleanQuery.setMaxClauseCount 对应
        /// </summary>
        public static int MaxClauseCount
        {
            get { return maxClauseCount; }
            set { maxClauseCount = value; }
        }

        /// <summary>分析器</summary>
        public static Analyzer Analyzer
        {
            get { return analyzer; }
            set { analyzer = value; }
        }

        /// <summary>
        /// Empty by default; LoadConfig overwrites it only when the file has an extdictpath
        /// element, and otherwise the previous value stays.
        /// </summary>
        private static string extDictPath = string.Empty;

        /// <summary>自定义词典路径</summary>
        public static string ExtDictPath
        {
            get { return extDictPath; }
            set { extDictPath = value; }
        }

        /// <summary>
        /// Setting this directly does not change Analyzer; only the last step of LoadConfig maps
        /// "single" to StandardAnalyzer and every other mode to ChineseAnalyzer.
        /// </summary>
        private static string _indexWordSegmentMode = "short";

        /// <summary>分词模式：short,full,mstfull,mstshort,segshort,segfull,mstmerge,segmerge,mixseg,mixmst,two,mixfull,single </summary>
        public static string IndexWordSegmentMode
        {
            get { return _indexWordSegmentMode; }
            set { _indexWordSegmentMode = value; }
        }

        /// <summary>使用“配置项”params 设置搜索引擎</summary>
        /// <param name="entry">配置项</param>
        public static void AddEntry(SchemaEntry entry)
        {
            // The first entry registered under a name wins; a later entry with the same name is
            // dropped without error.
            if (!EntryExists(entry.Name))
            {
                Entries.Add(entry.Name, entry);
            }
        }

        /// <summary>移除指定名称的配置项</summary>
        /// <param name="name">配置项名称</param>
        public static void RemoveEntry(string name)
        {
            // Removing an unknown name has no effect.
            Entries.Remove(name);
        }

        /// <summary>返回指定名称的配置项</summary>
        /// <param name="name">配置项名称</param>
        public static SchemaEntry GetEntry(string name)
        {
            // Returns null for an unknown name instead of throwing.
            return EntryExists(name) ? Entries[name] : null;
        }

        /// <summary>根据指定的配置项结构返回一个DataTable实例</summary>
        public static DataTable GetEntryTableSchema(string name)
        {
            SchemaEntry entry = GetEntry(name);
            if (entry != null)
            {
                // The table is named after the entry and gets one column per field, in the order
                // Fields.Values yields them; it has no rows.
                DataTable dt = new DataTable(name);

                foreach (Field fi in entry.Fields.Values)
                {
                    switch (fi.ValueType)
                    {
                        case FieldValueType.DateTime:
                            dt.Columns.Add(fi.Name, typeof(DateTime));
                            break;
                        case FieldValueType.Float:
                            dt.Columns.Add(fi.Name, typeof(float));
                            break;
                        case FieldValueType.Integer:
                            dt.Columns.Add(fi.Name, typeof(int));
                            break;
                        case FieldValueType.String:
                            dt.Columns.Add(fi.Name, typeof(string));
                            break;
                        // A ValueType outside the four known values gets no column.
                        default:
                            break;
                    }
                }
                return dt;
            }
            // An unknown entry name yields null, not an empty table.
            return null;
        }

        /// <summary>清除所有的配置项</summary>
        public static void ClearEntries()
        {
            Entries.Clear();
        }

        /// <summary>检查配置是否存在</summary>
        public static bool EntryExists(string name)
        {
            return Entries.ContainsKey(name);
        }

        /// <summary>配置项总数</summary>
        /// <returns></returns>
        public static int EntryCount()
        {
            return Entries.Count;
        }

        /// <summary>验证索引配置文件</summary>
        /// <param name="filename">索引配置文件</param>
        public static bool ValidateConfig(string filename)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            // The XSD is read from the assembly's embedded resource named by
            // Constants.XSDSCHEMAPATH, so the same rules apply here and in LoadConfig.
            XmlTextReader xsdReader = new XmlTextReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(Constants.XSDSCHEMAPATH)); //加载配置定义文件
            XmlSchemaSet schemaSet = new XmlSchemaSet();
            schemaSet.Add("", xsdReader);
            settings.Schemas.Add(schemaSet);

            // The reader validates while XmlDocument.Load reads, so a schema violation surfaces as
            // an exception inside the try.
            XmlReader filereader = XmlReader.Create(filename, settings);
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(filereader);
                return true;
            }
            catch
            {
                // Every exception from loading, whether a schema violation or malformed XML, is
                // reported as false with no detail.
                return false;
            }
            finally
            {
                doc = null;
                // Closing the validating reader releases the configuration file whether validation
                // passed or failed.
                filereader.Close();
            }
        }

        /// <summary>
        /// 加载并检查搜索配置文件
        /// </summary>
        /// <param name="filename">搜索配置文件</param>
        public static void LoadConfig(string filename)
        {
            // Clears before reading, so a failure partway leaves the registry holding only the
            // entries registered before the error; ExtDictPath and IndexWordSegmentMode are not
            // reset.
            ClearEntries();

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            XmlTextReader xsdReader = new XmlTextReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(Constants.XSDSCHEMAPATH)); //加载配置定义文件
            XmlSchemaSet schemaSet = new XmlSchemaSet();
            schemaSet.Add("", xsdReader);
            settings.Schemas.Add(schemaSet);

            XmlReader filereader = XmlReader.Create(filename, settings);
            try
            {
                XPathDocument doc = new XPathDocument(filereader);
                XPathNavigator root = doc.CreateNavigator();
                // Selects schemaentry elements at any depth, in document order.
                XPathExpression expr = root.Compile("//schemaentry");
                XPathNodeIterator iterator = root.Select(expr);
                SchemaEntry entry = null;
                while (iterator.MoveNext())
                {
                    XPathNavigator node = iterator.Current;
                    // A fresh entry is created for each element, using the constructor that does
                    // not check the name.
                    entry = new SchemaEntry();
                    entry.Name = node.GetAttribute("name", "");

                    //添加索引字段
                    XPathNodeIterator childIterator = iterator.Current.Select("indexfields/field");
                    while (childIterator.MoveNext())
                    {
                        node = childIterator.Current;
                        string name = node.GetAttribute("name", "");
                        // Unknown or missing attribute values fall to each helper's default case:
                        // NO, No and String.
                        FieldIndexType fieldIndexType = GetIndexType(node.GetAttribute("indextype", ""));
                        FieldStoreType fieldStoreType = GetStoreType(node.GetAttribute("storetype", ""));
                        FieldValueType fieldValueType = GetValueType(node.GetAttribute("valuetype", ""));
                        // Only the exact string "no" turns highlight or inresult off; a missing
                        // attribute, or "No", counts as yes.
                        bool isHighlight = node.GetAttribute("highlight", "") == "no" ? false : true;
                        bool isInResult = node.GetAttribute("inresult", "") == "no" ? false : true;
                        // int.Parse uses the current culture and both throw when the attribute is
                        // missing; the exception is rethrown as a SchemaException.
                        int summaryLength = int.Parse(node.GetAttribute("summarylength", ""));
                        float boost = float.Parse(node.GetAttribute("boost", ""), System.Globalization.CultureInfo.InvariantCulture);
                        // Duplicate field names within one entry keep the first definition,
                        // because AddField ignores later ones.
                        entry.AddField(new Field(name, fieldValueType, fieldIndexType, fieldStoreType, isHighlight, isInResult, boost, summaryLength));
                    }
                    //添加路径
                    childIterator = iterator.Current.Select("indexpaths/path");
                    while (childIterator.MoveNext())
                    {
                        node = childIterator.Current;
                        // A repeated path name within one entry makes Dictionary.Add throw, and
                        // the catch below rethrows that as SchemaException.
                        entry.AddIndexPath(node.GetAttribute("name", ""), node.GetAttribute("path", ""));
                    }

                    //添加索引搜索字段
                    childIterator = iterator.Current.Select("searchfields/field");
                    List<string> searchFields = new List<string>();
                    while (childIterator.MoveNext())
                    {
                        node = childIterator.Current;
                        // Value is the element's text, so each searchfields/field element
                        // contributes its inner text as a field name.
                        searchFields.Add(node.Value);

                    }
                    // Always assigned, possibly as an empty array, so SaveConfig can enumerate
                    // SearchFields for every loaded entry.
                    entry.SearchFields = searchFields.ToArray();

                    //属性设置
                    node = iterator.Current.SelectSingleNode("properties/highlight");
                    // Each property element is optional; when one is absent the SchemaEntry
                    // default stays, for example MaxBufferedDocs 2000.
                    if (node != null)
                    {
                        entry.HighlightPreTag = node.GetAttribute("pretag", "");
                        entry.HighlightPostTag = node.GetAttribute("posttag", "");
                    }
                    node = iterator.Current.SelectSingleNode("properties/maxfieldlength");
                    if (node != null)
                        entry.MaxFieldLength = int.Parse(node.Value);
                    node = iterator.Current.SelectSingleNode("properties/maxbuffereddocs");
                    if (node != null)
                        entry.MaxBufferedDocs = int.Parse(node.Value);
                    node = iterator.Current.SelectSingleNode("properties/mergefactor");
                    if (node != null)
                        entry.MergeFactor = int.Parse(node.Value);
                    node = iterator.Current.SelectSingleNode("properties/usecompoundfile");
                    if (node != null)
                        entry.UseCompoundFile = node.Value == "yes" ? true : false;

                    // Registration happens per element, and AddEntry drops a later entry whose
                    // name is already registered.
                    entry.AddToSchemaer();
                }
                //扩展设置
                XPathNodeIterator extiterator = root.Select(root.Compile("//extdictpath"));
                // If the element occurs more than once, the last one read wins.
                while (extiterator.MoveNext())
                {
                    Schemaer.ExtDictPath = extiterator.Current.GetAttribute("path", "");
                }

                XPathNodeIterator segmentiterator = root.Select(root.Compile("//indexwordsegmentmode"));
                while (segmentiterator.MoveNext())
                {
                    // As with extdictpath, the last indexwordsegmentmode element wins.
                    Schemaer.IndexWordSegmentMode = segmentiterator.Current.GetAttribute("mode", "");
                }

            }
            catch (XmlSchemaValidationException xve)
            {
                // Schema violations become SchemaEntryValidateException carrying the validator's
                // message; the original exception is not attached as the inner exception.
                throw new SchemaEntryValidateException(xve.Message);
            }
            catch (Exception e)
            {
                // All other failures, including parse errors from int.Parse and float.Parse,
                // become a SchemaException carrying only the message.
                throw new SchemaException(e.Message);
            }
            finally
            {
                filereader.Close();
            }
            // Reached only when loading succeeded, since both catches rethrow; mode "single" gives
            // StandardAnalyzer, and "short" gives ChineseAnalyzer.
            if (Schemaer.IndexWordSegmentMode == "single")
                Schemaer.Analyzer = new StandardAnalyzer();
            else
                Schemaer.Analyzer = new ChineseAnalyzer();
        }

        /// <summary>
        /// 保存搜索配置文件 
        /// </summary>
        /// <param name="filename">搜索配置文件路径</param>
        /// <param name="detail">详细跟踪</param>
        public static void SaveConfig(string filename, bool detail)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
            sb.AppendLine("<searchengine>");
            // Entries are written in Entries.Values order, and each becomes one schemaentry
            // element mirroring what LoadConfig reads.
            foreach (SchemaEntry entry in Entries.Values)
            {
                sb.AppendLine(string.Format("<schemaentry name=\"{0}\">", entry.Name));
                sb.AppendLine(" <indexfields>");
                foreach (Field fi in entry.Fields.Values)
                {
                    // Highlighted and plain fields use two layouts; both lowercase the enum names
                    // so the Get*Type helpers recognise them, for example UnTokenized becomes
                    // "untokenized" and DateTime becomes "datetime".
                    if (fi.IsHighlight)
                    {
                        // The property values other than highlight are not written, so after a
                        // save and reload they fall back to their defaults.
                        sb.AppendLine(string.Format("  <field name=\"{0}\" indextype=\"{1}\" storetype=\"{2}\" valuetype=\"{3}\" highlight=\"yes\" summarylength=\"{4}\" inresult=\"{5}\" boost=\"{6}\" />"
                                                , fi.Name
                                                , fi.IndexType.ToString().ToLower()
                                                , fi.StoreType.ToString().ToLower()
                                                , fi.ValueType.ToString().ToLower()
                                                , fi.SummaryLength.ToString()
                                                , fi.IsInResult ? "yes" : "no"
                                                , fi.Boost.ToString(System.Globalization.CultureInfo.InvariantCulture)
                                                ));
                    }
                    else
                    {
                        sb.AppendLine(string.Format("  <field name=\"{0}\" indextype=\"{1}\" storetype=\"{2}\" valuetype=\"{3}\" inresult=\"{4}\" boost=\"{5}\" />"
                                                , fi.Name
                                                , fi.IndexType.ToString().ToLower()
                                                , fi.StoreType.ToString().ToLower()
                                                , fi.ValueType.ToString().ToLower()
                                                , fi.IsInResult ? "yes" : "no"
                                                , fi.Boost.ToString(System.Globalization.CultureInfo.InvariantCulture)
                                                ));
                    }
                }
                sb.AppendLine(" </indexfields>");
                sb.AppendLine(" <indexpaths>");
                foreach (KeyValuePair<string, string> kp in entry.IndexPaths)
                {
                    // SecurityElement.Escape replaces XML special characters such as & and quotes,
                    // so the name and path values stay valid attribute text.
                    sb.AppendLine(string.Format("  <path name=\"{0}\" path=\"{1}\" />", System.Security.SecurityElement.Escape(kp.Key), System.Security.SecurityElement.Escape(kp.Value)));
                }
                sb.AppendLine(" </indexpaths>");
                sb.AppendLine(" <searchfields>");
                // SearchFields must be non-null here; entries loaded by LoadConfig always have an
                // array, but a hand-built SchemaEntry starts with null.
                foreach (string s in entry.SearchFields)
                {
                    sb.AppendLine(string.Format("  <field>{0}</field>", s));
                }
                sb.AppendLine(" </searchfields>");
                sb.AppendLine(" <properties>");
                // The highlight tags are escaped because the default pre tag itself contains < and
                // >, so <font color=red> is written as &lt;font color=red&gt;.
                sb.AppendLine(string.Format("  <highlight pretag=\"{0}\" posttag=\"{1}\" />"
                            , System.Security.SecurityElement.Escape(entry.HighlightPreTag)
                            , System.Security.SecurityElement.Escape(entry.HighlightPostTag)
                            ));
                sb.AppendLine(" </properties>");

                sb.AppendLine("</schemaentry>");
            }
            // Written only when set, so an empty path leaves the element out and LoadConfig keeps
            // its current value on reload.
            if (!string.IsNullOrEmpty(ExtDictPath))
            {
                sb.AppendLine(string.Format("<extdictpath path=\"{0}\" />", System.Security.SecurityElement.Escape(ExtDictPath)));
            }

            sb.AppendLine(string.Format("<indexwordsegmentmode mode=\"{0}\" />", Schemaer.IndexWordSegmentMode));


            sb.AppendLine("</searchengine>");
            // Overwrites any existing file, since append is false, and writes UTF-8 to match the
            // declaration on the first line.
            using (StreamWriter writer = new StreamWriter(filename, false, Encoding.UTF8))
            {
                writer.Write(sb.ToString());
                writer.Close();
            }
        }

        /// <summary>根据字符串返回 FieldIndexType 对象值</summary>
        private static FieldIndexType GetIndexType(string indextype)
        {
            // Matching is case-sensitive; anything other than the three lowercase names, including
            // a missing attribute, maps to NO.
            switch (indextype)
            {
                case "no":
                    return FieldIndexType.NO;
                case "tokenized":
                    return FieldIndexType.Tokenized;
                case "untokenized":
                    return FieldIndexType.UnTokenized;
                default:
                    return FieldIndexType.NO;
            }
        }

        /// <summary>根据字符串返回 FieldStoreType 对象值</summary>
        private static FieldStoreType GetStoreType(string storetype)
        {
            // Case-sensitive like GetIndexType; unrecognised values map to No.
            switch (storetype)
            {
                case "yes":
                    return FieldStoreType.Yes;
                case "no":
                    return FieldStoreType.No;
                case "compress":
                    return FieldStoreType.Compress;
                default:
                    return FieldStoreType.No;
            }
        }

        /// <summary>根据字符串返回 FieldValueType 对象值</summary> 
        private static FieldValueType GetValueType(string valueType)
        {

            // Unrecognised values map to String, the same type the one-argument Field constructor
            // uses.
            switch (valueType)
            {
                case "string":
                    return FieldValueType.String;
                case "integer":
                    return FieldValueType.Integer;
                case "float":
                    return FieldValueType.Float;
                case "datetime":
                    return FieldValueType.DateTime;
                default:
                    return FieldValueType.String;
            }
        }

    }
}
