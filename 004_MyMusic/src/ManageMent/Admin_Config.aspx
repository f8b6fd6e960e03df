<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_Config.aspx.cs" Inherits="MyMusic.ManageMent.Admin_Config" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>网站设置</title>
</head>
<body>
    <form id="form1" runat="server">
    <p><asp:Label ID="lblNav" runat="server" Text="网站设置"></asp:Label></p>
    <table>
        <tr><td><asp:Label ID="Label2" runat="server" Text="网站名称"></asp:Label></td><td><asp:TextBox ID="txtSiteName" runat="server"></asp:TextBox></td></tr>
        <tr><td><asp:Label ID="Label1" runat="server" Text="网站域名"></asp:Label></td><td><asp:TextBox ID="txtDomain" runat="server"></asp:TextBox></td></tr>
        <tr><td><asp:Label ID="Label3" runat="server" Text="关键字"></asp:Label></td><td><asp:TextBox ID="txtKeywords" runat="server"></asp:TextBox></td></tr>
        <tr><td><asp:Label ID="Label5" runat="server" Text="网站风格"></asp:Label></td><td><asp:DropDownList ID="ddlSiteStyle" runat="server"></asp:DropDownList></td></tr>
        <tr><td><asp:Label ID="Label12" runat="server" Text="静态页面"></asp:Label></td><td><asp:DropDownList ID="ddlUseStatic" runat="server"></asp:DropDownList></td></tr>
        <tr><td><asp:Label ID="Label6" runat="server" Text="授权码"></asp:Label></td><td><asp:TextBox ID="txtValidCode" runat="server"></asp:TextBox></td></tr>
    </table>
    <asp:Button ID="Button2" runat="server" Text="保存" OnClick="Button2_Click" />
    <asp:Label ID="lbAdminName" runat="server"></asp:Label>
    </form>
</body>
</html>
