<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="sitelist.aspx.cs" Inherits="NortaFen.SiteSearch.admin.sitelist" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>搜索类型管理</title>
</head>
<body style="font-size: 10pt;">
    <form id="Form1" runat="server">
    <p><a href="siteedit.aspx?action=add">添加搜索类型</a> | <a href="updateindex.aspx">更新全部索引</a></p>
    <asp:DataGrid ID="dgSiteList" runat="server" AutoGenerateColumns="False" DataKeyField="UniqueSiteName"
        Width="100%" CellPadding="4" CellSpacing="1" BorderWidth="0" BackColor="#cccccc"
        OnItemCommand="dgSiteList_ItemCommand" OnItemCreated="dgSiteList_ItemCreated">
        <HeaderStyle BackColor="#eeeeee" Font-Bold="True" />
        <Columns>
            <asp:BoundColumn DataField="SiteName" HeaderText="类型名称"></asp:BoundColumn>
            <asp:BoundColumn DataField="UniqueSiteName" HeaderText="识别码"></asp:BoundColumn>
            <asp:BoundColumn DataField="DBType" HeaderText="数据库"></asp:BoundColumn>
            <asp:BoundColumn DataField="DBTable" HeaderText="数据表"></asp:BoundColumn>
            <asp:TemplateColumn HeaderText="索引文档数">
                <ItemTemplate><%# GetIndexDocCount(Eval("UniqueSiteName").ToString()) %></ItemTemplate>
            </asp:TemplateColumn>
            <asp:BoundColumn DataField="LastIndexDate" HeaderText="最后索引时间"></asp:BoundColumn>
            <asp:TemplateColumn HeaderText="操作">
                <ItemTemplate>
                    <a href='siteedit.aspx?action=edit&amp;usn=<%# Server.UrlEncode(Eval("UniqueSiteName").ToString()) %>'>编辑</a>
                    <a href='sitecate.aspx?usn=<%# Server.UrlEncode(Eval("UniqueSiteName").ToString()) %>'>分类</a>
                    <a href='updateindex.aspx?flag=1&amp;usn=<%# Server.UrlEncode(Eval("UniqueSiteName").ToString()) %>'>更新索引</a>
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandArgument="DeleteInfo">删除</asp:LinkButton>
                </ItemTemplate>
            </asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
    </form>
</body>
</html>
