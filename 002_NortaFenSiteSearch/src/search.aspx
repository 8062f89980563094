<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="search.aspx.cs" Inherits="NortaFen.SiteSearch.search" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <base href="<%= ResolveUrl("~/") %>" />
    <title><%= SearchModel.PageTitle %></title>
    <meta name="description" content="<%= SearchModel.PageDescription %>" />
</head>
<body>
    <form action="<%= SearchModel.SearchPageUrl %>" method="get">
        <input type="text" name="q" value="<%= HttpUtility.HtmlAttributeEncode(SearchModel.QueryKw) %>" />
        <input type="hidden" name="s" value="<%= HttpUtility.HtmlAttributeEncode(SearchModel.QuerySiteName) %>" />
        <input type="submit" value="搜索" />
    </form>
    <div class="sites"><%= SearchModel.OutputAllSites("<a href=\"{0}\" title=\"{1}\">{2}</a>") %></div>
    <%= SearchModel.outputcatelist("<div class=\"cates\">{0}</div>", "<a href=\"" + SearchModel.SearchPageUrl + "?q={0}&amp;s={1}&amp;sb={2}&amp;{3}\" title=\"{5}\">{4}</a>") %>
    <div class="count">找到相关结果 <%= SearchModel.ResultCount %> 个，用时 <%= SearchModel.ResultTime %> 秒</div>
    <% foreach (var item in SearchModel.ResultList) { %>
    <div class="result">
        <span class="site"><%= HttpUtility.HtmlEncode(item.SiteName) %></span>
        <a class="title" href="<%= item.Url %>"><%= item.Title %></a>
        <p class="content"><%= item.Content %></p>
        <span class="date"><%= item.PublishDate %></span> <span class="author"><%= HttpUtility.HtmlEncode(item.Author) %></span>
    </div>
    <% } %>
    <%= SearchModel.PagerHtml %>
    <div class="relatedtags">
    <% foreach (var tag in SearchModel.RelatedTagList) { %>
        <a href="/<%= tag.tagurl %>"><%= HttpUtility.HtmlEncode(tag.word) %></a>
    <% } %>
    </div>
    <div class="randomtags">
    <% foreach (var tag in SearchModel.RandomTagList) { %>
        <a href="/<%= tag.tagurl %>"><%= HttpUtility.HtmlEncode(tag.word) %></a>
    <% } %>
    </div>
    <div class="copyright"><%= SearchModel.CopyRight %></div>
</body>
</html>
