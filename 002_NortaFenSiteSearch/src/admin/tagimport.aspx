<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="tagimport.aspx.cs" Inherits="NortaFen.SiteSearch.admin.tagimport" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>导入标签</title>
</head>
<body style="font-size: 10pt;">
    <form id="Form1" runat="server">
    <p>每行一个标签，已存在的标签不会重复导入：</p>
    <p><asp:TextBox ID="txtWords" runat="server" TextMode="MultiLine" Rows="20" Width="400"></asp:TextBox></p>
    <p><asp:Button ID="btnSave" runat="server" Text="导入" OnClick="btnSave_Click" /></p>
    </form>
</body>
</html>
