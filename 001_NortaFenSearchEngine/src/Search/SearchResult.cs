/*
 * Turns a Lucene Hits result into a serializable object whose DataSource is a DataTable with one
 * string column per schema field plus a document id and a score column. The paged constructor
 * works out the page count and fills rows for just the requested page, running highlighted fields
 * through SearchHighlight. The other constructor fills at most one row, the top hit, without
 * paging or highlighting. The remaining members are read-only accessors over the fields set by the
 * constructors.
 */
using System;
using System.Data;
using Lucene.Net.Documents;
using Lucene.Net.Search;
using NortaFen.SearchEngine.Index;
using NortaFen.SearchEngine.Utils;
using NortaFen.SearchEngine.Schema;
namespace NortaFen.SearchEngine.Search {
	[Serializable]
	public class SearchResult {
		protected int rCount;
		protected object rDataSource;
		protected TimeSpan rElapsed;
		protected string[] rKeywords;
		protected int rPageCount;
		protected int rPageIndex;
		protected string rQuerySyntax;

		internal SearchResult() {
		}

		internal SearchResult(Hits result, Query query, SchemaEntry entry, SearchParameter parameter, System.TimeSpan elapsed) {
			rCount = result.Length();
			rElapsed = elapsed;
			// Rounds up. For example, Count 23 and PageSize 10 give 2 + 1 = 3 pages.
			rPageCount = Count/ parameter.PageSize + ((Count % parameter.PageSize) > 0 ? 1 : 0);
			rPageIndex = parameter.PageIndex;
			rQuerySyntax = query.ToString();
			DataTable dt = CreateTable(entry);
			// PageIndex counts from 1, and values of 0 or below clamp to the first row. For
			// example, page 3 of size 10 over 23 hits gives start 20 and end 23, so 3 rows.
			int start = Math.Max((parameter.PageIndex - 1) * parameter.PageSize, 0);
			int end = Math.Min((start + parameter.PageSize), rCount);
			DataRow row = null;
			Document document = null;
			for (int i = start; i < end; i++) {
				document = result.Doc(i);
				row = dt.NewRow();
				// A schema field missing from the stored document leaves its cell as DBNull.
				foreach (NortaFen.SearchEngine.Index.Field field in entry.Fields.Values) {
					if (document.GetField(field.Name) != null) {
						if ((field.ValueType == FieldValueType.DateTime)) {
							row[field.Name] = DateUtils.StringToDate(document.GetField(field.Name).StringValue());
						}
						else {
							if ((field.IsHighlight)) {
								// Highlighted fields pass the schema's pre and post tags, the
								// field's SummaryLength and the raw query string to
								// SearchHighlight.
								row[field.Name] = SearchHighlight.BreakHighlightString(document.GetField(field.Name).StringValue(), query, entry.HighlightPreTag, entry.HighlightPostTag, field.SummaryLength, parameter.QueryString);
							}
							else {
								row[field.Name] = document.GetField(field.Name).StringValue();
							}
						}
					}
				}
				// The id and score are the hit's own values at position i, not the row's position
				// within the page.
				row[NortaFen.SearchEngine.Index.Field.DOCID_FIELDNAME] = result.Id(i);
				row[NortaFen.SearchEngine.Index.Field.SCORE_FIELDNAME] = result.Score(i);
				dt.Rows.Add(row);
			}
			rDataSource = dt;
		}

		/// <summary>
		/// Used without paging, so PageCount and PageIndex stay 0. The end bound min(1, count)
		/// yields one row, or none when there are no hits.
		/// </summary>
		internal SearchResult(Hits result, Query query, SchemaEntry entry, TimeSpan elapsed) {
			rCount = result.Length();
			rElapsed = elapsed;
			rQuerySyntax = query.ToString();
			System.Data.DataTable dt = CreateTable(entry);
			int start = 0;
			int end = Math.Min(start + 1, rCount);
			System.Data.DataRow row = null;
			Document document = null;
			for (int i = start; i < end; i++) {
				document = result.Doc(i);
				row = dt.NewRow();
				foreach (NortaFen.SearchEngine.Index.Field field in entry.Fields.Values) {
					if (document.GetField(field.Name) != null) {
						if ((field.ValueType == NortaFen.SearchEngine.Index.FieldValueType.DateTime)) {
							row[field.Name] = DateUtils.StringToDate(document.GetField(field.Name).StringValue());
						}
						else {
							row[field.Name] = document.GetField(field.Name).StringValue();
						}
					}
				}
				row[NortaFen.SearchEngine.Index.Field.DOCID_FIELDNAME] = result.Id(i);
				row[NortaFen.SearchEngine.Index.Field.SCORE_FIELDNAME] = result.Score(i);
				dt.Rows.Add(row);
			}
			rDataSource = dt;
		}

		public virtual int Count {
			get {
				return rCount;
			}
		}
		public virtual object DataSource {
			get {
				return rDataSource;
			}
		}
		public virtual System.TimeSpan Elapsed {
			get {
				return rElapsed;
			}
		}
		public virtual string[] Keywords {
			get {
				return rKeywords;
			}
		}
		public virtual int PageCount {
			get {
				return rPageCount;
			}
		}
		public virtual int PageIndex {
			get {
				return rPageIndex;
			}
		}
		public virtual string QuerySyntax {
			get {
				return rQuerySyntax;
			}
		}

		/// <summary>
		/// Both constructors write cells by these column names, so every schema field and the two
		/// fixed names must appear here.
		/// </summary>
		protected System.Data.DataTable CreateTable(SchemaEntry entry) {
			System.Data.DataTable table = new System.Data.DataTable();
			foreach (NortaFen.SearchEngine.Index.Field field in entry.Fields.Values) {
				table.Columns.Add(field.Name, typeof(string));
			}
			table.Columns.Add(NortaFen.SearchEngine.Index.Field.DOCID_FIELDNAME, typeof(int));
			table.Columns.Add(NortaFen.SearchEngine.Index.Field.SCORE_FIELDNAME, typeof(float));
			return table;
		}

		public override string ToString() {
			return string.Empty;
		}
	}
}
