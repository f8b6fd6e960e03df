<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Do_Manager.aspx.cs" Inherits="MyMusic.ManageMent.User.Do_Manager" %>
<!DOCTYPE html>
<html>
<head>
    <title>管理员</title>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><td>编号</td><td><asp:TextBox ID="txtConsumeID" runat="server"></asp:TextBox></td></tr>
        <tr><td>管理员</td><td><asp:TextBox ID="txtSubject" runat="server"></asp:TextBox></td></tr>
        <tr><td>密码</td><td><asp:TextBox ID="txtPass" runat="server"></asp:TextBox></td></tr>
        <tr><td>添加日期</td><td><asp:TextBox ID="txtActDAT" runat="server"></asp:TextBox></td></tr>
    </table>
    <asp:Button ID="Button2" runat="server" Text="提交" OnClick="Button2_Click" />
    </form>
</body>
</html>
