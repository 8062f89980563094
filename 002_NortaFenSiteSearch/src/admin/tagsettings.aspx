<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="tagsettings.aspx.cs" Inherits="NortaFen.SiteSearch.admin.tagsettings" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>聚合页设置</title>
</head>
<body style="font-size: 10pt;">
    <form id="Form1" runat="server">
    <table width="100%" border="0" cellpadding="4" cellspacing="1" bgcolor="#cccccc">
        <tr bgcolor="#eeeeee">
            <th colspan="2" align="left">标签数据库</th>
        </tr>
        <tr bgcolor="#ffffff">
            <td width="200" align="right">数据库类型：</td>
            <td><asp:DropDownList ID="ddlTagDbType" runat="server">
                    <asp:ListItem Value="mysql">MySQL</asp:ListItem>
                    <asp:ListItem Value="mssql">SQL Server</asp:ListItem>
                </asp:DropDownList></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">连接字符串：</td>
            <td><asp:TextBox ID="txtTagDbConnectionString" runat="server" Width="500"></asp:TextBox>
                <br />如：server=127.0.0.1;database=sitesearch;user id=root;password=pwd;SslMode=None（表 se_tags 的建表语句见 data/sql）</td>
        </tr>
        <tr bgcolor="#eeeeee">
            <th colspan="2" align="left">标签页</th>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">标签合格检查：</td>
            <td><asp:CheckBox ID="chkIsCheckTagScore" runat="server" Text="开启" /></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">检查词汇数：</td>
            <td><asp:TextBox ID="txtTagScoreCount" runat="server" Width="80"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">合格百分比：</td>
            <td><asp:TextBox ID="txtTagScore" runat="server" Width="80"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">首页标签数：</td>
            <td><asp:TextBox ID="txtTagIndexCount" runat="server" Width="80"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">列表页标签数：</td>
            <td><asp:TextBox ID="txtTagListCount" runat="server" Width="80"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">标签页结果数：</td>
            <td><asp:TextBox ID="txtTagRecordCount" runat="server" Width="80"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">相关词数：</td>
            <td><asp:TextBox ID="txtTagRelatedKwCount" runat="server" Width="80"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">随机标签数：</td>
            <td><asp:TextBox ID="txtTagRandomKwCount" runat="server" Width="80"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">标签浏览页：</td>
            <td><asp:TextBox ID="txtTagViewUrl" runat="server" Width="200"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td></td>
            <td><asp:Button ID="btnSave" runat="server" Text="保存设置" OnClick="btnSave_Click" /></td>
        </tr>
    </table>
    </form>
</body>
</html>
