<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SystemInfo.aspx.cs" Inherits="MyMusic.ManageMent.SystemInfo" %>
<!DOCTYPE html>
<html>
<head>
    <title>系统信息</title>
</head>
<body>
    <form id="form1" runat="server">
    <p>管理员：<%=AdminName %></p>
    <%=strMonitorSta %>
    </form>
</body>
</html>
