<%@ WebHandler Language="C#" CodeBehind="VerifyCode.ashx.cs" Class="MyMusic.VerifyCode" %>
