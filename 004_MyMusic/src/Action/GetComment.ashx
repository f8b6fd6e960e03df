<%@ WebHandler Language="C#" CodeBehind="GetComment.ashx.cs" Class="MyMusic.Action.GetComment" %>
