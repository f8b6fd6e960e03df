<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Do_Special.aspx.cs" Inherits="MyMusic.ManageMent.Music.Do_Special" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>专辑</title>
</head>
<body>
<form id="form1" runat="server">
    <table>
        <tr><td>专辑ID</td><td><asp:TextBox ID="txtConsumeID" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
        <tr><td>专辑名称</td><td><asp:TextBox ID="txtSubject" runat="server"></asp:TextBox></td></tr>
        <tr><td>发行公司</td><td><asp:TextBox ID="txtIssue" runat="server"></asp:TextBox></td></tr>
        <tr><td>曲风</td><td><asp:TextBox ID="txtSpecialStyle" runat="server"></asp:TextBox></td></tr>
        <tr><td>简介</td><td><asp:TextBox ID="txtRemark" runat="server" TextMode="MultiLine" Rows="6" Columns="60"></asp:TextBox></td></tr>
        <tr><td></td><td><asp:Button ID="Button2" runat="server" Text="提交" OnClick="Button2_Click" /> <a href="Admin_Special.aspx">返回</a></td></tr>
    </table>
</form>
</body>
</html>
