using Lucene.Net.Highlight;

namespace NortaFen.SearchEngine.Search
{
}
