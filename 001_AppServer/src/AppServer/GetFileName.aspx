<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GetFileName.aspx.cs" Inherits="AppServer.GetFileName" %>
