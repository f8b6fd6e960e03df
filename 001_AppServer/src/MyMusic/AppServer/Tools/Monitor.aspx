<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Monitor.aspx.cs" Inherits="MyMusic.AppServer.Tools.Monitor" %>
