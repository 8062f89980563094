<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="adminlogin.aspx.cs" Inherits="NortaFen.SiteSearch.admin.adminlogin" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>管理员登录</title>
    <script type="text/javascript">
        if (top != self) { top.location.href = self.location.href; }
    </script>
</head>
<body>
    <form id="Form1" runat="server">
    <table width="360" border="0" cellpadding="4" cellspacing="1" align="center" style="margin-top: 100px;">
        <tr>
            <th colspan="2">管理员登录</th>
        </tr>
        <tr>
            <td align="right">用户名：</td>
            <td><asp:TextBox ID="txtUserName" runat="server" Width="180"></asp:TextBox></td>
        </tr>
        <tr>
            <td align="right">密码：</td>
            <td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" Width="180"></asp:TextBox></td>
        </tr>
        <tr>
            <td></td>
            <td><asp:Button ID="btnLogin" runat="server" Text="登录" OnClick="btnLogin_Click" />
                <asp:Label ID="lblTips" runat="server" ForeColor="Red"></asp:Label></td>
        </tr>
    </table>
    </form>
</body>
</html>
