<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Make_BangDan.aspx.cs" Inherits="MyMusic.ManageMent.MakeHtml.Make_BangDan" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>生成榜单页</title>
</head>
<body>
<form id="form1" runat="server">
    <asp:Button ID="Button2" runat="server" Text="生成榜单页" OnClick="Button2_Click" />
    <asp:Label ID="lbAdminName" runat="server"></asp:Label>
</form>
</body>
</html>
