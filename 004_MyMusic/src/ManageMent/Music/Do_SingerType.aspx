<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Do_SingerType.aspx.cs" Inherits="MyMusic.ManageMent.Music.Do_SingerType" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>歌手分类</title>
</head>
<body>
<form id="form1" runat="server">
    <table>
        <tr><td>分类ID</td><td><asp:TextBox ID="txtConsumeID" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
        <tr><td>分类名称</td><td><asp:TextBox ID="txtSubject" runat="server"></asp:TextBox></td></tr>
        <tr><td>排序</td><td><asp:TextBox ID="txtSortCode" runat="server" Text="0"></asp:TextBox></td></tr>
        <tr><td>日期</td><td><asp:TextBox ID="txtActDAT" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
        <tr><td></td><td><asp:Button ID="Button2" runat="server" Text="提交" OnClick="Button2_Click" /> <a href="Admin_SingerType.aspx">返回</a></td></tr>
    </table>
</form>
</body>
</html>
