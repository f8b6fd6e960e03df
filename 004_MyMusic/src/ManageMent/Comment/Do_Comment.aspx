<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Do_Comment.cs" Inherits="MyMusic.ManageMent.Comment.Do_Comment" %>
<!DOCTYPE html>
<html>
<head>
    <title>评论</title>
</head>
<body>
</body>
</html>
