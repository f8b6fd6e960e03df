<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Make_Special.aspx.cs" Inherits="MyMusic.ManageMent.MakeHtml.Make_Special" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>生成专辑页</title>
</head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="lblNav" runat="server" Text="生成专辑页"></asp:Label>
    <table>
        <tr><td><asp:Label ID="Label1" runat="server" Text="起始ID"></asp:Label></td><td><asp:TextBox ID="txtStartID" runat="server" Text="0"></asp:TextBox></td></tr>
        <tr><td><asp:Label ID="Label3" runat="server" Text="结束ID"></asp:Label></td><td><asp:TextBox ID="txtEndID" runat="server" Text="0"></asp:TextBox></td></tr>
        <tr><td><asp:Label ID="Label5" runat="server" Text="每页数量"></asp:Label></td><td><asp:TextBox ID="txtPageSize" runat="server" Text="20"></asp:TextBox></td></tr>
        <tr><td></td><td><asp:Button ID="Button2" runat="server" Text="生成" OnClick="Button2_Click" /></td></tr>
    </table>
    <asp:Label ID="lbAdminName" runat="server"></asp:Label>
</form>
</body>
</html>
