/*
 * Keeps site definitions as one serialized file per site under a data\sites folder beside the
 * application, and turns them into the search engine's schema. The static constructor fixes the
 * data, sites and index-file folders that every method shares. Save, Get, GetAll and Delete read
 * and write those files. SiteToSchema loads every stored site, registers one schema entry per site
 * plus a combined "ALL" entry in Schemaer, and writes searchengine.config. SaveSpecSite stores the
 * tag site and then rebuilds the schema, and ReLoadSchema restores Schemaer from the file that
 * SiteToSchema last wrote, so Schemaer reflects stored sites only as of the last SiteToSchema
 * call.
 */
namespace NortaFen.SiteSearch.Core
{
	/// <summary>
	/// 站点工厂
	/// </summary>
	public class SiteFactory
	{
		/// <summary>
		/// 数据目录
		/// </summary>
		private static string _DataPath;

		/// <summary>
		/// 站点目录
		/// </summary>
		private static string _SitePath;

		/// <summary>
		/// 索引目录
		/// </summary>
		private static string _IndexPath;

		/// <summary>
		/// 静态方法
		/// </summary>
		static SiteFactory()
		{
			// All three folders hang off the application base directory, so the data moves with
			// the deployment, e.g. base\data\sites for site files and base\data\indexfiles for
			// index folders.
			_DataPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "data");
			_SitePath = System.IO.Path.Combine(_DataPath, "sites");
			_IndexPath = System.IO.Path.Combine(_DataPath, "indexfiles");

			// Only the sites folder is created here, so that GetAll can enumerate it on first use;
			// the index-file folder is not created anywhere in this class.
			if (!System.IO.Directory.Exists(_SitePath))
			{
				System.IO.Directory.CreateDirectory(_SitePath);
			}
		}

		/// <summary>
		/// 读取所有顶级站点
		/// </summary>
		/// <returns></returns>
		public static System.Collections.Generic.List<SiteInfo> GetAllNotSpec()
		{
			// Filters the already sorted result of GetAll, so the returned sites keep ascending
			// OrderNo; sites flagged IsSpecialSite, such as the tag site written by SaveSpecSite,
			// are left out.
			System.Collections.Generic.List<SiteInfo> list = new System.Collections.Generic.List<SiteInfo>();
			foreach (SiteInfo info in SiteFactory.GetAll())
			{
				if (!info.IsSpecialSite)
				{
					list.Add(info);
				}
			}
			return list;
		}

		/// <summary>
		/// 读取所有站点
		/// </summary>
		/// <returns></returns>
		public static System.Collections.Generic.List<SiteInfo> GetAll()
		{
            System.Collections.Generic.List<SiteInfo> list = new System.Collections.Generic.List<SiteInfo>();
			// Every file in the sites folder is tried whatever its extension, while Get, Save and
			// Delete only use the site name plus ".config".
			System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(_SitePath);
            SiteInfo siteInfo;
			foreach (System.IO.FileInfo file in directoryInfo.GetFiles())
			{
				// A file that fails to load is skipped without any error reaching the caller, so
				// one broken file leaves the rest of the list intact.
				try
				{
					siteInfo = (SiteInfo)NortaFen.SearchEngine.Utils.SerializationHelper.Load(typeof(SiteInfo), file.FullName);
					list.Add(siteInfo);
				}
				catch (System.Exception)
				{
				}
			}
			// Sorting uses SiteInfo.CompareTo, which orders by OrderNo ascending; e.g. sites with
			// OrderNo 5, 1 and 9999 come back as 1, 5, 9999, which puts the tag site with 9999
			// after sites with smaller numbers.
			list.Sort();
			return list;
		}

		/// <summary>
		/// 读取指定的站点
		/// </summary>
		/// <param name="uniqueSiteName"></param>
		/// <returns></returns>
		public static SiteInfo Get(string uniqueSiteName)
		{
			// The name becomes the file name directly: "news" maps to data\sites\news.config.
			string path = System.IO.Path.Combine(_SitePath, uniqueSiteName + ".config");
			SiteInfo info = null;
			// A missing or unreadable file leaves info as null, and IsExistSpecSite treats that
			// null as "the site does not exist".
			try
			{
				info = (SiteInfo)NortaFen.SearchEngine.Utils.SerializationHelper.Load(typeof(SiteInfo), path);
			}
			catch
			{
			}
			return info;
		}

		/// <summary>
		/// 删除站点
		/// </summary>
		/// <param name="uniqueSiteName"></param>
		public static void Delete(string uniqueSiteName)
		{
			// The config file and the index folder data\indexfiles\<name> are both derived from
			// the same name, so on disk a site is identified only by its UniqueSiteName.
			string path = System.IO.Path.Combine(_SitePath, uniqueSiteName + ".config");
			string indexPath = System.IO.Path.Combine(_IndexPath, uniqueSiteName);
			// The index folder is removed recursively with everything under it, then the config
			// file; each step is skipped when its target is absent, so an unknown name does
			// nothing. The schema is not rebuilt here.
			if (System.IO.Directory.Exists(indexPath))
			{
				System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(indexPath);
				directoryInfo.Delete(true);
			}
			if (System.IO.File.Exists(path))
			{
				System.IO.File.Delete(path);
			}
		}

        /// <summary>
        /// 取得索引目录
        /// </summary>
        /// <param name="uniqueSiteName"></param>
        /// <returns></returns>
        public static string GetIndexPath(string uniqueSiteName)
        {
            // Returns the per-site parent folder; SiteToSchema places each numbered index in a
            // subfolder of it, e.g. ...\indexfiles\news\0.
            return System.IO.Path.Combine(_IndexPath, uniqueSiteName);
        }

		/// <summary>
		/// 保存站点
		/// </summary>
		/// <param name="info"></param>
		public static void Save(SiteInfo info)
		{
			// Overwrites any existing file for the same UniqueSiteName; Schemaer keeps its current
			// entries until SiteToSchema runs.
			string path = System.IO.Path.Combine(_SitePath, info.UniqueSiteName + ".config");
			NortaFen.SearchEngine.Utils.SerializationHelper.Save(info, path);
		}


		/// <summary>
		/// 保存特殊站点
		/// </summary>
		public static void SaveSpecSite()
		{
			// Database type and connection string for the tag site come from the global settings,
			// so running this method again picks up changed settings.
			SettingInfo settingInfo = SettingFactory.Get();

			// The tag site maps the tag table's word column to both Title and Content and builds
			// URLs from the {infoid} placeholder. IndexNoList = {0} adds index number 0 to the
			// list the new SiteInfo already holds, giving the single index folder
			// ...\specsitetagdata\0.
			SiteInfo siteInfo = new SiteInfo()
			{
				IsSpecialSite = true,
				UniqueSiteName = "specsitetagdata",
				SiteName = "聚合页TAG",
				DBType = settingInfo.TagDbType,
				DBConnectionString = settingInfo.TagDbConnectionString,
				DBTable = "se_tags",
				InfoId = "wordid",
				Title = "word",
				Content = "word",
				PublishDate = "lastbuildtime",
				Url = "{infoid}.html",
				OrderNo = 9999,
				PerIndexRecordCount = 1000000,
                IndexNoList = {0}
            };

			// Saving must come before SiteToSchema, because SiteToSchema re-reads every site from
			// disk; in the other order the tag site would be missing from the rebuilt schema.
			Save(siteInfo);

			SiteToSchema();
		}

		/// <summary>
		/// 获取TAG页面站点
		/// </summary>
		/// <returns></returns>
		public static SiteInfo GetTagSpecSite()
		{
			// Looks the tag site up by the same fixed name SaveSpecSite writes it under; returns
			// null if it was never saved or cannot be loaded.
			return Get("specsitetagdata");
		}

		/// <summary>
		/// 指定的站点是否存在
		/// </summary>
		/// <returns></returns>
		public static bool IsExistSpecSite()
		{
			if (GetTagSpecSite() != null)
			{
				return true;
			}
			return false;
		}


		/// <summary>
		/// 站点转换为SchemaEntry
		/// </summary>
		/// <returns></returns>
		public static void SiteToSchema()
		{
            // Settings are read once and supply the snippet lengths of Title and Content and the
            // extension-dictionary switch.
            SettingInfo settingInfo = SettingFactory.Get();

			// The schema is rebuilt from the files on disk, so a site exists in the schema only
			// after it has been saved.
			System.Collections.Generic.List<SiteInfo> list = SiteFactory.GetAll();

			// With no sites at all, the saved schema file is deleted instead of written, and the
			// in-memory Schemaer entries are cleared with it.
			if (list.Count == 0)
			{
				NortaFen.SearchEngine.Schema.Schemaer.ClearEntries();
				var searchEngineSchemaFile = System.IO.Path.Combine(_DataPath, "searchengine.config");
				if (System.IO.File.Exists(searchEngineSchemaFile))
				{
					System.IO.File.Delete(searchEngineSchemaFile);
				}
				return;
			}

			// Previous entries are dropped so that deleted sites and old index paths do not
			// survive the rebuild.
			NortaFen.SearchEngine.Schema.Schemaer.ClearEntries();

			// Declared outside the loop so that afterwards it is non-null when at least one site
			// was processed; the check before building ALL relies on that.
			NortaFen.SearchEngine.Schema.SchemaEntry schemaEntry = null;

			foreach (SiteInfo info in list)
			{
				// Each site gets an entry named after its UniqueSiteName with the same fixed field
				// set: Title, Content, Summary and Tag are analyzed for full-text search, InfoId,
				// PublishDate and Cate1 to Cate5 are indexed as whole values, and the rest are
				// only stored. The field set does not depend on which columns the site maps.
				schemaEntry = new NortaFen.SearchEngine.Schema.SchemaEntry(info.UniqueSiteName);

                var field = new NortaFen.SearchEngine.Index.Field("UniqueSiteName");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.NoIndex;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("InfoId");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Index;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.Int;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Title");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Analyzed;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                field.IsHighlight = true;
                // Highlighted fields take their snippet lengths from settings, the title and the
                // content separately.
                field.SummaryLength = settingInfo.SearchResultTitleLength;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Content");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Analyzed;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                field.IsHighlight = true;
                field.SummaryLength = settingInfo.SearchResultSummaryLength;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("PublishDate");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Index;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.DateTime;
                schemaEntry.AddField(field);

				field = new NortaFen.SearchEngine.Index.Field("Author");
				field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.NoIndex;
				field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
				field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
				schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("ThumbPicUrl");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.NoIndex;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Summary");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Analyzed;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
				schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Tag");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Analyzed;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Url");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.NoIndex;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("CustomContent");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.NoIndex;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("ContentPicUrls");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.NoIndex;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Cate1");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Index;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Cate2");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Index;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Cate3");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Index;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Cate4");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Index;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Cate5");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Index;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                // Searches default to the five text fields; RemoveEmptyEntries drops empty pieces
                // produced by stray commas.
                string defaultSearchFields = "Title,Content,Tag,Summary,Author";
				if (defaultSearchFields.Length > 0)
				{
					schemaEntry.SearchFields = defaultSearchFields.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
				}
				// Each index number gives a key of entry name plus number and a numbered subfolder
				// as path; e.g. site "news" with IndexNoList {0, 1} gives news0 ->
				// indexfiles\news\0 and news1 -> indexfiles\news\1. An empty IndexNoList leaves
				// the entry with no index paths.
				string indexPath = System.IO.Path.Combine(_IndexPath, schemaEntry.Name);
				foreach (var indexno in info.IndexNoList)
				{
					schemaEntry.IndexPaths.Add(schemaEntry.Name + indexno, System.IO.Path.Combine(indexPath, indexno.ToString()));
				}

				// Registration happens per site, so the ALL entry built next can read every site's
				// index paths back from Schemaer.Entries.
				schemaEntry.AddToSchemaer();
			}

			// The combined ALL entry is built only when at least one site entry was registered.
			if (NortaFen.SearchEngine.Schema.Schemaer.Entries.Count > 0 && schemaEntry != null)
			{
				// ALL repeats the per-site field set minus ContentPicUrls and Cate1 to Cate5, so
				// those fields are absent from the cross-site entry.
				schemaEntry = new NortaFen.SearchEngine.Schema.SchemaEntry("ALL");

                var field = new NortaFen.SearchEngine.Index.Field("UniqueSiteName");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.NoIndex;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("InfoId");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Index;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.Int;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Title");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Analyzed;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                field.IsHighlight = true;
                field.SummaryLength = settingInfo.SearchResultTitleLength;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Content");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Analyzed;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                field.IsHighlight = true;
                field.SummaryLength = settingInfo.SearchResultSummaryLength;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("PublishDate");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Index;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.DateTime;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Author");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.NoIndex;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("ThumbPicUrl");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.NoIndex;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Summary");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Analyzed;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Tag");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.Analyzed;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("Url");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.NoIndex;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                field = new NortaFen.SearchEngine.Index.Field("CustomContent");
                field.IndexType = NortaFen.SearchEngine.Index.FieldIndexType.NoIndex;
                field.StoreType = NortaFen.SearchEngine.Index.FieldStoreType.Yes;
                field.ValueType = NortaFen.SearchEngine.Index.FieldValueType.String;
                schemaEntry.AddField(field);

                string defaultSearchFields = "Title,Content,Tag,Summary,Author";
				if (defaultSearchFields.Length > 0)
				{
					schemaEntry.SearchFields = defaultSearchFields.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
				}

				// ALL collects the index paths of every registered entry except the tag site, so a
				// search on ALL spans the ordinary sites' indexes while tag data is reached only
				// through its own entry. The ContainsKey check keeps the first path for any key
				// seen twice.
				foreach (var entry in NortaFen.SearchEngine.Schema.Schemaer.Entries.Values)
				{
					if (entry.Name != "specsitetagdata")
					{
						foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in entry.IndexPaths)
						{
							if (!schemaEntry.IndexPaths.ContainsKey(kvp.Key))
							{
								schemaEntry.IndexPaths.Add(kvp.Key, kvp.Value);
							}
						}
					}
				}
				// ALL is registered only now, so it is not among the entries scanned just above.
				schemaEntry.AddToSchemaer();
			}

			// The dictionary path is set or blanked on every rebuild, so turning IsUseExtWords off
			// also clears the path in the saved config.
			if (settingInfo.IsUseExtWords)
			{
				NortaFen.SearchEngine.Schema.Schemaer.ExtDictPath = DictwordFactory.DictFilePath;
			}
			else
			{
				NortaFen.SearchEngine.Schema.Schemaer.ExtDictPath = string.Empty;
			}

            // Writes to searchengine.config, the same file ReLoadSchema loads and the no-sites
            // branch deletes.
            NortaFen.SearchEngine.Schema.Schemaer.SaveConfig(System.IO.Path.Combine(_DataPath, "searchengine.config"), false);
		}


		/// <summary>
		/// 重载Schema信息
		/// </summary>
		public static void ReLoadSchema()
		{
            // Without the file nothing changes: Schemaer keeps the entries it already holds
            // instead of being cleared.
            string filePath = System.IO.Path.Combine(_DataPath, "searchengine.config");
			if (System.IO.File.Exists(filePath))
			{
                // Clearing first ensures that entries held from before the call do not remain next
                // to those loaded from the file.
                NortaFen.SearchEngine.Schema.Schemaer.ClearEntries();
                NortaFen.SearchEngine.Schema.Schemaer.LoadConfig(filePath);
			}
        }
	}
}
