<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="top.aspx.cs" Inherits="NortaFen.SiteSearch.admin.top" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>管理后台</title>
</head>
<body style="margin: 0; background: #2d6da3; color: #ffffff; font-size: 10pt;">
    <table width="100%" height="60" border="0" cellpadding="0" cellspacing="0">
        <tr>
            <td style="padding-left: 12px; font-size: 16pt; font-weight: bold;">快查站内搜索引擎 管理后台</td>
            <td align="right" style="padding-right: 12px;">
                <a href="admincp.aspx" target="_top" style="color: #ffffff;">后台首页</a> |
                <a href="/" target="_blank" style="color: #ffffff;">网站首页</a> |
                <a href="adminlogin.aspx?action=logout" target="_top" style="color: #ffffff;">退出登录</a>
            </td>
        </tr>
    </table>
</body>
</html>
