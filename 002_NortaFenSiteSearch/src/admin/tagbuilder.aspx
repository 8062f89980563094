<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="tagbuilder.aspx.cs" Inherits="NortaFen.SiteSearch.admin.tagbuilder" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>生成标签页</title>
</head>
<body style="font-size: 10pt;">
    <form id="Form1" runat="server">
    <p>生成类型：<b><%= BuildType %></b> 下一步：<b><%= Step %></b> 最后生成的标签ID：<b><%= LastId %></b></p>
    <% if (BuildType == "1" || BuildType == "2") { %>
    <p>正在生成标签页，请稍候……</p>
    <script type="text/javascript">
        window.location.href = 'tagbuilder.aspx?t=<%= BuildType %>&step=<%= Step %>&id=<%= LastId %>';
    </script>
    <% } else { %>
    <p>标签页生成完成！<a href="tagindex.aspx">返回</a></p>
    <% } %>
    </form>
</body>
</html>
