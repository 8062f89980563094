<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="updateindex.aspx.cs" Inherits="NortaFen.SiteSearch.admin.updateindex" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>更新索引</title>
</head>
<body style="font-size: 10pt;">
    <form id="Form1" runat="server">
    <p>更新进度：<b><%= Flag %></b>（0-未开始 1-进行中 2-已完成）
        <% if (USN != "") { %>搜索类型：<b><%= Server.HtmlEncode(USN) %></b><% } %></p>
    <% if (Flag == "2") { %>
    <p>索引更新完成！<a href="sitelist.aspx">返回搜索类型管理</a></p>
    <% } else { %>
    <p>正在更新索引，请稍候……</p>
    <script type="text/javascript">
        window.location.href = 'updateindex.aspx?flag=1&usn=<%= Server.UrlEncode(USN) %>&safecode=<%= Server.UrlEncode(SafeCode) %>';
    </script>
    <% } %>
    </form>
</body>
</html>
