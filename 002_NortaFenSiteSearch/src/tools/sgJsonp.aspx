<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="sgJsonp.aspx.cs" Inherits="NortaFen.SiteSearch.tools.sgjsonp" %>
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
