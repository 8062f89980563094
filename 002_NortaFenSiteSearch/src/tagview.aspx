<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="tagview.aspx.cs" Inherits="NortaFen.SiteSearch.tagview" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%= HttpUtility.HtmlEncode(word) %></title>
</head>
<body>
    <h1 class="tag"><%= HttpUtility.HtmlEncode(word) %></h1>
    <% foreach (var item in ResultList) { %>
    <div class="result">
        <a class="title" href="<%= item.Url %>"><%= item.Title %></a>
        <p class="content"><%= item.Content %></p>
        <span class="date"><%= item.PublishDate %></span> <span class="author"><%= HttpUtility.HtmlEncode(item.Author) %></span>
    </div>
    <% } %>
    <div class="randomtags">
    <% foreach (var tag in TagList) { %>
        <a href="/<%= tag.tagurl %>"><%= HttpUtility.HtmlEncode(tag.word) %></a>
    <% } %>
    </div>
</body>
</html>
