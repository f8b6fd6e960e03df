<%@ WebService Language="C#" CodeBehind="UploadService.cs" Class="UploadFileWebService.UploadService" %>
