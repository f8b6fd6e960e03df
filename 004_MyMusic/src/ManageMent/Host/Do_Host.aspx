<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Do_Host.aspx.cs" Inherits="MyMusic.ManageMent.Host.Do_Host" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>主机</title>
</head>
<body>
    <form id="form1" runat="server">
    <p><asp:Label ID="lblNav" runat="server" Text="主机管理"></asp:Label></p>
    <table>
        <tr><td>服务器ID</td><td><asp:TextBox ID="txtConsumeID" runat="server"></asp:TextBox></td></tr>
        <tr><td>主机IP</td><td><asp:TextBox ID="txtSubject" runat="server"></asp:TextBox></td></tr>
        <tr><td><asp:Label ID="Label1" runat="server" Text="域名"></asp:Label></td><td><asp:TextBox ID="txtDomain" runat="server"></asp:TextBox></td></tr>
        <tr><td><asp:Label ID="Label2" runat="server" Text="启用"></asp:Label></td><td><asp:CheckBox ID="cbxIsUse" runat="server" /></td></tr>
        <tr><td><asp:Label ID="Label3" runat="server" Text="添加日期"></asp:Label></td><td><asp:TextBox ID="txtActDAT" runat="server"></asp:TextBox></td></tr>
    </table>
    <asp:Button ID="Button2" runat="server" Text="提交" OnClick="Button2_Click" />
    <asp:Label ID="lbAdminName" runat="server"></asp:Label>
    </form>
</body>
</html>
