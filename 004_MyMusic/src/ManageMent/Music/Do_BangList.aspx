<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Do_BangList.aspx.cs" Inherits="MyMusic.ManageMent.Music.Do_BangList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>榜单</title>
</head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="lblNav" runat="server" Text="榜单"></asp:Label>
    <table>
        <tr><td>榜单ID</td><td><asp:TextBox ID="txtConsumeID" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
        <tr><td><asp:Label ID="Label1" runat="server" Text="榜单名称"></asp:Label></td><td><asp:TextBox ID="txtSubject" runat="server"></asp:TextBox></td></tr>
        <tr><td><asp:Label ID="Label2" runat="server" Text="是否固定"></asp:Label></td><td><asp:CheckBox ID="cbxIsInTop" runat="server" /></td></tr>
        <tr><td>日期</td><td><asp:TextBox ID="txtActDAT" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
        <tr><td></td><td><asp:Button ID="Button2" runat="server" Text="提交" OnClick="Button2_Click" /> <a href="Admin_BangList.aspx">返回</a></td></tr>
    </table>
    <asp:Label ID="lbAdminName" runat="server"></asp:Label>
</form>
</body>
</html>
