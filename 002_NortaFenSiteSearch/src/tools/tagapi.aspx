<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="tagapi.aspx.cs" Inherits="NortaFen.SiteSearch.tools.tagapi" %>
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
