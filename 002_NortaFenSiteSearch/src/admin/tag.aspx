<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="tag.aspx.cs" Inherits="NortaFen.SiteSearch.admin.tag" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>标签管理</title>
</head>
<body style="font-size: 10pt;">
    <form id="Form1" runat="server">
    <p>关键词：<asp:TextBox ID="txtKeyword" runat="server" Width="160"></asp:TextBox>
        <asp:Button ID="btnSearch" runat="server" Text="搜索" OnClick="btnSearch_Click" />
        | <asp:LinkButton ID="lnkBuildIndexHtml" runat="server" OnClick="lnkBuildIndexHtml_Click">生成标签首页</asp:LinkButton>
        | <a href="tagindex.aspx">生成聚合页</a> | <a href="tagimport.aspx">导入标签</a></p>
    <asp:DataGrid ID="dgTagManager" runat="server" AutoGenerateColumns="False" DataKeyField="wordid"
        Width="100%" CellPadding="4" CellSpacing="1" BorderWidth="0" BackColor="#cccccc"
        OnItemCommand="dgTagManager_ItemCommand" OnItemCreated="dgTagManager_ItemCreated">
        <HeaderStyle BackColor="#eeeeee" Font-Bold="True" />
        <Columns>
            <asp:BoundColumn DataField="wordid" HeaderText="ID"></asp:BoundColumn>
            <asp:TemplateColumn HeaderText="标签">
                <ItemTemplate><a href='<%# GetTagUrl((int)Eval("wordid"), (string)Eval("wordpy")) %>' target="_blank"><%# Eval("word") %></a></ItemTemplate>
            </asp:TemplateColumn>
            <asp:BoundColumn DataField="wordpy" HeaderText="首字母"></asp:BoundColumn>
            <asp:TemplateColumn HeaderText="生成时间">
                <ItemTemplate><%# (int)Eval("lastbuildtime") > 0 ? Eval("lastbuildtimeview").ToString() : "未生成" %></ItemTemplate>
            </asp:TemplateColumn>
            <asp:TemplateColumn HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="lnkBuild" runat="server" CommandArgument="BuildHtml">生成</asp:LinkButton>
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandArgument="DeleteInfo">删除</asp:LinkButton>
                </ItemTemplate>
            </asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
    <webdiyer:AspNetPager ID="pager" runat="server" OnPageChanged="pager_PageChanged"></webdiyer:AspNetPager>
    </form>
</body>
</html>
