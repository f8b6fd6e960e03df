<%@ WebHandler Language="C#" CodeBehind="TrcakInfo.ashx.cs" Class="MyMusic.Action.TrcakInfo" %>
