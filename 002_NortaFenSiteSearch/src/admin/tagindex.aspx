<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="tagindex.aspx.cs" Inherits="NortaFen.SiteSearch.admin.tagindex" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>生成聚合页</title>
</head>
<body style="font-size: 10pt;">
    <form id="Form1" runat="server">
    <table width="100%" border="0" cellpadding="4" cellspacing="1" bgcolor="#cccccc">
        <tr bgcolor="#eeeeee">
            <th align="left">生成聚合页</th>
        </tr>
        <tr bgcolor="#ffffff">
            <td><a href="tagbuilder.aspx?t=2">生成未生成的标签页</a></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td><a href="tagbuilder.aspx?t=1">重新生成已生成的标签页</a></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td><a href="taglistbuilder.aspx?t=1">生成标签列表页（A-Z）</a></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td><a href="tag.aspx">生成标签首页（在标签管理页）</a></td>
        </tr>
    </table>
    </form>
</body>
</html>
