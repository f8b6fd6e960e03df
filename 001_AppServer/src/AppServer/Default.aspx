<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="AppServer._Default" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>AppServer</title>
</head>
<body>
<form id="form1" runat="server">
<div>AppServer</div>
</form>
</body>
</html>
