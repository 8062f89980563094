<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="xmloutput.aspx.cs" Inherits="NortaFen.SiteSearch.tools.xmloutput" %>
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
