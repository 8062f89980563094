<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="siteedit.aspx.cs" Inherits="NortaFen.SiteSearch.admin.siteedit" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>编辑搜索类型</title>
</head>
<body style="font-size: 10pt;">
    <form id="Form1" runat="server">
    <table width="100%" border="0" cellpadding="4" cellspacing="1" bgcolor="#cccccc">
        <tr bgcolor="#eeeeee">
            <th colspan="2" align="left">基本信息</th>
        </tr>
        <tr bgcolor="#ffffff">
            <td width="200" align="right">识别码：</td>
            <td><asp:TextBox ID="txtUniqueSiteName" runat="server" Width="200"></asp:TextBox> 英文字母或数字，保存后不能修改</td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">类型名称：</td>
            <td><asp:TextBox ID="txtSiteName" runat="server" Width="200"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">显示：</td>
            <td><asp:CheckBox ID="chkIsShowForPc" runat="server" Text="电脑版" Checked="true" />
                <asp:CheckBox ID="chkIsShowForMobile" runat="server" Text="手机版" Checked="true" /></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">排序号：</td>
            <td><asp:TextBox ID="txtOrderNo" runat="server" Width="80" Text="1"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">结果排序：</td>
            <td><asp:DropDownList ID="ddlSearchResultOrder" runat="server">
                    <asp:ListItem Value="">按相关度</asp:ListItem>
                    <asp:ListItem Value="date">按时间</asp:ListItem>
                </asp:DropDownList></td>
        </tr>
        <tr bgcolor="#eeeeee">
            <th colspan="2" align="left">数据库</th>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">数据库类型：</td>
            <td><asp:RadioButtonList ID="rblDBType" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                    <asp:ListItem Value="mysql" Selected="True">MySQL</asp:ListItem>
                    <asp:ListItem Value="mssql">SQL Server</asp:ListItem>
                </asp:RadioButtonList></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">服务器：</td>
            <td><asp:TextBox ID="txtDBHost" runat="server" Width="200"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">数据库名：</td>
            <td><asp:TextBox ID="txtDBName" runat="server" Width="200"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">用户名：</td>
            <td><asp:TextBox ID="txtDBUser" runat="server" Width="200"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">密码：</td>
            <td><asp:TextBox ID="txtDBPwd" runat="server" Width="200"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">端口：</td>
            <td><asp:TextBox ID="txtDBPort" runat="server" Width="80"></asp:TextBox> MySQL默认3306</td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">字符集：</td>
            <td><asp:TextBox ID="txtDBCharset" runat="server" Width="80" Text="utf8"></asp:TextBox> MySQL使用</td>
        </tr>
        <tr bgcolor="#ffffff">
            <td></td>
            <td><asp:Button ID="btnLinkDB" runat="server" Text="测试连接" OnClick="btnLinkDB_Click" />
                <asp:Label ID="ltlConectDbTips" runat="server" ForeColor="Red"></asp:Label></td>
        </tr>
        <tr bgcolor="#eeeeee">
            <th colspan="2" align="left">数据表与字段</th>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">数据表：</td>
            <td><asp:TextBox ID="txtDBTable" runat="server" Width="200"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">Where条件：</td>
            <td><asp:TextBox ID="txtWhereSql" runat="server" Width="400"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">自定义SQL：</td>
            <td><asp:TextBox ID="txtCustomSql" runat="server" Width="400" TextMode="MultiLine" Rows="3"></asp:TextBox>
                {0}为上次索引的最大ID，{1}为每次记录数</td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">ID字段：</td>
            <td><asp:TextBox ID="txtInfoId" runat="server" Width="200"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">标题字段：</td>
            <td><asp:TextBox ID="txtTitle" runat="server" Width="200"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">内容字段：</td>
            <td><asp:TextBox ID="txtContent" runat="server" Width="200"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">作者字段：</td>
            <td><asp:TextBox ID="txtAuthor" runat="server" Width="200"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">标签字段：</td>
            <td><asp:TextBox ID="txtTag" runat="server" Width="200"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">发布时间字段：</td>
            <td><asp:TextBox ID="txtPublishDate" runat="server" Width="200"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">自定义内容：</td>
            <td><asp:TextBox ID="txtCustomContent" runat="server" Width="400" TextMode="MultiLine" Rows="3"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">链接地址：</td>
            <td><asp:TextBox ID="txtUrl" runat="server" Width="400"></asp:TextBox> 如：/news/{infoid}.html</td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">缩略图地址：</td>
            <td><asp:TextBox ID="txtThumbPicUrl" runat="server" Width="400"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#eeeeee">
            <th colspan="2" align="left">索引</th>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">内存方式创建索引：</td>
            <td><asp:CheckBox ID="chkIndexBuildType" runat="server" Text="是" /></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">权重：</td>
            <td><asp:TextBox ID="txtBoostNo" runat="server" Width="80" Text="1"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td align="right">每个索引文件记录数：</td>
            <td><asp:TextBox ID="txtPerIndexRecordCount" runat="server" Width="80" Text="200000"></asp:TextBox></td>
        </tr>
        <tr bgcolor="#ffffff">
            <td></td>
            <td><asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click" /></td>
        </tr>
    </table>
    </form>
</body>
</html>
