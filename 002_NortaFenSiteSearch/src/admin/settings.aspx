<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="settings.aspx.cs" Inherits="NortaFen.SiteSearch.admin.settings" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>系统设置</title>
</head>
<body style="font-size: 10pt;">
    <form id="Form1" runat="server">
    <table width="100%" border="0" cellpadding="4" cellspacing="1" bgcolor="#cccccc">
        <tr bgcolor="#eeeeee">
            <th colspan="2" align="left">页面设置</th>
        </tr>
        <tr bgcolor="#ffffff">
            <td width="200" align="right">首页LOGO：</td>
            <td><asp:TextBox ID="txtHomeLogo" runat="server" Width="300"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">列表页LOGO：</td>
            <td><asp:TextBox ID="txtListLogo" runat="server" Width="300"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">显示最新搜索词：</td>
            <td><asp:CheckBox ID="chkIsShowLatestSearchKeyWord" runat="server" Text="显示" /></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">最新搜索词列表：</td>
            <td><asp:TextBox ID="txtLatestSearchKeyWordList" runat="server" Width="400" TextMode="MultiLine" Rows="3"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">首页标题：</td>
            <td><asp:TextBox ID="txtHomeTitle" runat="server" Width="400"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">首页描述：</td>
            <td><asp:TextBox ID="txtHomeDescription" runat="server" Width="400" TextMode="MultiLine" Rows="3"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">列表页标题：</td>
            <td><asp:TextBox ID="txtListTitle" runat="server" Width="400"></asp:TextBox> {searchkw}为搜索词</td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">列表页描述：</td>
            <td><asp:TextBox ID="txtListDescription" runat="server" Width="400" TextMode="MultiLine" Rows="3"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">版权信息：</td>
            <td><asp:TextBox ID="txtCopyRight" runat="server" Width="400"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#eeeeee">
            <th colspan="2" align="left">索引设置</th>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">索引内容最大长度：</td>
            <td><asp:TextBox ID="txtIndexContentMaxLength" runat="server" Width="80"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">每次更新索引记录数：</td>
            <td><asp:TextBox ID="txtUpdateIndexDataCount" runat="server" Width="80"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">是否允许外部调用更新索引功能：</td>
            <td><asp:CheckBox ID="chkIsAllowExtUpdateIndex" runat="server" Text="允许" /></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">外部更新索引安全码：</td>
            <td><asp:TextBox ID="txtExtUpdateIndexSafecode" runat="server" Width="300"></asp:TextBox>
                外部调用：/admin/updateindex.aspx?flag=1&amp;safecode=安全码</td>
        </tr>
        <tr bgcolor="#eeeeee">
            <th colspan="2" align="left">搜索设置</th>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">默认搜索类型：</td>
            <td><asp:DropDownList ID="ddlDefaultSite" runat="server"></asp:DropDownList></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">搜索框自动完成：</td>
            <td><asp:CheckBox ID="chkIsAutoCompleteSearchKw" runat="server" Text="开启" /></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">显示相关搜索：</td>
            <td><asp:CheckBox ID="chkIsShowRelateSearchKw" runat="server" Text="显示" /></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">显示图片：</td>
            <td><asp:CheckBox ID="chkIsShowPhoto" runat="server" Text="显示" /></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">过滤敏感词：</td>
            <td><asp:CheckBox ID="chkIsSafeFilter" runat="server" Text="开启" /></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">敏感词列表：</td>
            <td><asp:TextBox ID="txtFilterWords" runat="server" Width="400" TextMode="MultiLine" Rows="3"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">搜索结果显示分类：</td>
            <td><asp:CheckBox ID="chkIsShowCateInSearchResult" runat="server" Text="显示" /></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">URL重写：</td>
            <td><asp:CheckBox ID="chkIsUrlrewrite" runat="server" Text="开启" /></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">URL重写规则：</td>
            <td><asp:TextBox ID="txtUrlRewriteRule" runat="server" Width="300"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">结果标题长度：</td>
            <td><asp:TextBox ID="txtSearchResultTitleLength" runat="server" Width="80"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">结果摘要长度：</td>
            <td><asp:TextBox ID="txtSearchResultSummaryLength" runat="server" Width="80"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">每页结果数：</td>
            <td><asp:TextBox ID="txtSearchResultPageSize" runat="server" Width="80"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">结果排序：</td>
            <td><asp:DropDownList ID="ddlSearchResultOrder" runat="server">
                    <asp:ListItem Value="">按相关度</asp:ListItem>
                    <asp:ListItem Value="date">按时间</asp:ListItem>
                </asp:DropDownList></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">使用扩展词库：</td>
            <td><asp:CheckBox ID="chkIsUseExtWords" runat="server" Text="使用" /></td>
        </tr>
        <tr bgcolor="#eeeeee">
            <th colspan="2" align="left">安全与授权</th>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">登录Cookie密钥：</td>
            <td><asp:TextBox ID="txtLoginCookieSalt" runat="server" Width="300"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">授权码：</td>
            <td><asp:TextBox ID="txtLicence" runat="server" Width="400"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td></td>
            <td><asp:Button ID="btnSave" runat="server" Text="保存设置" OnClick="btnSave_Click" /></td>
        </tr>
    </table>
    </form>
</body>
</html>
