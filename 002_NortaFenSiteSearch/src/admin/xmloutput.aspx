<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="xmloutput.aspx.cs" Inherits="NortaFen.SiteSearch.admin.xmloutput" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>搜索接口</title>
</head>
<body style="font-size: 10pt;">
    <form id="Form1" runat="server">
    <p>接口地址：<b>/tools/xmloutput.aspx</b>（需商业版授权），默认输出XML，例如：/tools/xmloutput.aspx?q=搜索词&amp;pi=1&amp;ps=10</p>
    <table width="100%" border="0" cellpadding="4" cellspacing="1" bgcolor="#cccccc">
        <tr bgcolor="#eeeeee">
            <th width="120" align="left">参数</th>
            <th align="left">说明</th>
        </tr>
        <tr bgcolor="#ffffff"><td>q</td><td>搜索词</td></tr>
        <tr bgcolor="#ffffff"><td>e</td><td>搜索词与输出的编码，如 gb2312，默认 UTF-8</td></tr>
        <tr bgcolor="#ffffff"><td>pi</td><td>页码，默认 1</td></tr>
        <tr bgcolor="#ffffff"><td>ps</td><td>每页记录数，默认 10</td></tr>
        <tr bgcolor="#ffffff"><td>s</td><td>搜索类型识别码，默认全部类型</td></tr>
        <tr bgcolor="#ffffff"><td>hl</td><td>1-高亮关键词，默认 0</td></tr>
        <tr bgcolor="#ffffff"><td>fz</td><td>1-模糊搜索，默认 0</td></tr>
        <tr bgcolor="#ffffff"><td>json</td><td>1-输出JSON，默认 0（XML）</td></tr>
        <tr bgcolor="#ffffff"><td>df</td><td>只搜索最近多少天发布的内容，默认 0（不限）</td></tr>
        <tr bgcolor="#ffffff"><td>rw</td><td>相关词数量（预留），默认 0</td></tr>
    </table>
    </form>
</body>
</html>
