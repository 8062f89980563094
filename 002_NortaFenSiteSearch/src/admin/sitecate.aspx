<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="sitecate.aspx.cs" Inherits="NortaFen.SiteSearch.admin.sitecate" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>分类设置</title>
</head>
<body style="font-size: 10pt;">
    <form id="Form1" runat="server">
    <table width="100%" border="0" cellpadding="4" cellspacing="1" bgcolor="#cccccc">
        <tr bgcolor="#eeeeee">
            <th width="200" align="left">分类字段</th>
            <th align="left">分类列表（每行一个，格式：名称|值）</th>
        </tr>
        <tr bgcolor="#ffffff">
            <td><asp:TextBox ID="txtCate1" runat="server" Width="180"></asp:TextBox></td>
            <td><asp:TextBox ID="txtCateList1" runat="server" Width="400" TextMode="MultiLine" Rows="3"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td><asp:TextBox ID="txtCate2" runat="server" Width="180"></asp:TextBox></td>
            <td><asp:TextBox ID="txtCateList2" runat="server" Width="400" TextMode="MultiLine" Rows="3"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td><asp:TextBox ID="txtCate3" runat="server" Width="180"></asp:TextBox></td>
            <td><asp:TextBox ID="txtCateList3" runat="server" Width="400" TextMode="MultiLine" Rows="3"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td><asp:TextBox ID="txtCate4" runat="server" Width="180"></asp:TextBox></td>
            <td><asp:TextBox ID="txtCateList4" runat="server" Width="400" TextMode="MultiLine" Rows="3"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td><asp:TextBox ID="txtCate5" runat="server" Width="180"></asp:TextBox></td>
            <td><asp:TextBox ID="txtCateList5" runat="server" Width="400" TextMode="MultiLine" Rows="3"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td></td>
            <td><asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" /></td>
        </tr>
    </table>
    </form>
</body>
</html>
