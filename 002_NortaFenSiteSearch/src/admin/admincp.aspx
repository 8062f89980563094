<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="admincp.aspx.cs" Inherits="NortaFen.SiteSearch.admin.admincp" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>管理后台</title>
</head>
<body style="margin: 0;">
    <form id="Form1" runat="server">
    <iframe src="top.aspx" width="100%" height="60" frameborder="0" scrolling="no"></iframe>
    <table width="100%" border="0" cellpadding="0" cellspacing="0">
        <tr>
            <td width="160" valign="top" style="font-size: 10pt; line-height: 24px; padding: 8px;">
                <b>搜索类型</b><br />
                <a href="sitelist.aspx" target="main">搜索类型管理</a><br />
                <a href="siteedit.aspx?action=add" target="main">添加搜索类型</a><br />
                <a href="updateindex.aspx" target="main">更新索引</a><br />
                <b>系统</b><br />
                <a href="settings.aspx" target="main">系统设置</a><br />
                <a href="xmloutput.aspx" target="main">搜索接口</a><br />
                <b>聚合页</b><br />
                <a href="tagsettings.aspx" target="main">聚合页设置</a><br />
                <a href="tag.aspx" target="main">标签管理</a><br />
                <a href="tagindex.aspx" target="main">生成聚合页</a><br />
                <a href="tagimport.aspx" target="main">导入标签</a><br />
                <br />
                <a href="adminlogin.aspx?action=logout" target="_top">退出登录</a>
            </td>
            <td valign="top">
                <iframe name="main" src="sitelist.aspx" width="100%" height="600" frameborder="0"></iframe>
            </td>
        </tr>
    </table>
    </form>
</body>
</html>
