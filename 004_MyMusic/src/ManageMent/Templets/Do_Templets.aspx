<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" CodeBehind="Do_Templets.aspx.cs" Inherits="MyMusic.ManageMent.Templets.Do_Templets" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>模板编辑</title>
</head>
<body>
    <form id="form1" runat="server">
    <p><asp:Label ID="lblNav" runat="server" Text="模板编辑"></asp:Label> <%=Server.HtmlEncode(nPath) %></p>
    <asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" Rows="30" Columns="120"></asp:TextBox><br />
    <asp:Button ID="Button2" runat="server" Text="保存" OnClick="Button2_Click" />
    <asp:Button ID="Button1" runat="server" Text="返回" OnClientClick="location.href='Admin_Templets.aspx';return false;" />
    <asp:Label ID="lbAdminName" runat="server"></asp:Label>
    </form>
</body>
</html>
