<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CleanSession.aspx.cs" Inherits="MyMusic.CleanSession" %>
