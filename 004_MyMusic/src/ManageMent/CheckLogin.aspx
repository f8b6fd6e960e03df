<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CheckLogin.aspx.cs" Inherits="MyMusic.ManageMent.CheckLogin" %>
<!DOCTYPE html>
<html>
<head>
    <title>登录</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
