<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="sg.aspx.cs" Inherits="NortaFen.SiteSearch.tools.sg" %>
<!DOCTYPE html>
<html>
<head>
    <title></title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
