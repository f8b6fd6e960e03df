<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_Templets.aspx.cs" Inherits="MyMusic.ManageMent.Templets.Admin_Templets" %>
<!DOCTYPE html>
<html>
<head>
    <title>模板管理</title>
</head>
<body>
    <ul>
<%=strTempletList %>
    </ul>
</body>
</html>
