<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="default.aspx.cs" Inherits="NortaFen.SiteSearch._default" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title><%= SearchModel.PageTitle %></title>
    <meta name="description" content="<%= SearchModel.PageDescription %>" />
</head>
<body>
    <form action="<%= SearchModel.SearchPageUrl %>" method="get">
        <input type="text" name="q" />
        <input type="submit" value="搜索" />
    </form>
    <div class="copyright"><%= SearchModel.CopyRight %></div>
</body>
</html>
