<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="taglistbuilder.aspx.cs" Inherits="NortaFen.SiteSearch.admin.taglistbuilder" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>生成标签列表页</title>
</head>
<body style="font-size: 10pt;">
    <form id="Form1" runat="server">
    <p>生成类型：<b><%= BuildType %></b> 下一步：<b><%= Step %></b>（0-25 对应 A-Z）</p>
    <% if (BuildType != "0" && !ClientScript.IsStartupScriptRegistered(GetType(), "ChkTips")) { %>
    <p>正在生成标签列表页，请稍候……</p>
    <script type="text/javascript">
        window.location.href = 'taglistbuilder.aspx?t=<%= BuildType %>&step=<%= Step %>';
    </script>
    <% } else if (BuildType == "0") { %>
    <p>标签列表页生成完成！<a href="tagindex.aspx">返回</a></p>
    <% } %>
    </form>
</body>
</html>
