<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Do_Link.aspx.cs" Inherits="MyMusic.ManageMent.Templets.Do_Link" %>
<!DOCTYPE html>
<html>
<head>
    <title>友情链接</title>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td>链接ID</td><td><asp:TextBox ID="txtConsumeID" runat="server"></asp:TextBox></td></tr>
        <tr><td>网站名称</td><td><asp:TextBox ID="txtSubject" runat="server"></asp:TextBox></td></tr>
        <tr><td>网站地址</td><td><asp:TextBox ID="txtDomain" runat="server"></asp:TextBox></td></tr>
        <tr><td>添加日期</td><td><asp:TextBox ID="txtActDAT" runat="server"></asp:TextBox></td></tr>
    </table>
    <asp:Button ID="Button2" runat="server" Text="提交" OnClick="Button2_Click" />
    </form>
</body>
</html>
