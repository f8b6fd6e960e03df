<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Do_Singer.aspx.cs" Inherits="MyMusic.ManageMent.Music.Do_Singer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>歌手</title>
</head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
    <asp:Label ID="lblNav" runat="server" Text="歌手"></asp:Label>
    <table>
        <tr><td>歌手ID</td><td><asp:TextBox ID="txtConsumeID" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
        <tr><td><asp:Label ID="Label1" runat="server" Text="歌手姓名"></asp:Label></td><td><asp:TextBox ID="txtSubject" runat="server"></asp:TextBox></td></tr>
        <tr><td><asp:Label ID="Label3" runat="server" Text="英文名"></asp:Label></td><td><asp:TextBox ID="txtEnName" runat="server"></asp:TextBox></td></tr>
        <tr><td><asp:Label ID="Label5" runat="server" Text="歌手分类"></asp:Label></td><td><asp:DropDownList ID="ddlSingerType" runat="server"></asp:DropDownList></td></tr>
        <tr><td><asp:Label ID="Label4" runat="server" Text="照片"></asp:Label></td><td><asp:TextBox ID="txtSourceUrl" runat="server"></asp:TextBox>
            <asp:FileUpload ID="fu" runat="server" /> <asp:Button ID="btnUpload" runat="server" Text="上传" OnClick="btnUpload_Click" />
            <asp:Label ID="lblUpStatus" runat="server"></asp:Label></td></tr>
        <tr><td><asp:Label ID="Label2" runat="server" Text="首字母"></asp:Label></td><td><asp:DropDownList ID="ddlDefaultCode" runat="server"></asp:DropDownList></td></tr>
        <tr><td>简介</td><td><asp:TextBox ID="txtRemark" runat="server" TextMode="MultiLine" Rows="6" Columns="60"></asp:TextBox></td></tr>
        <tr><td><asp:Label ID="Label6" runat="server" Text="日期"></asp:Label></td><td><asp:TextBox ID="txtActDAT" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
        <tr><td></td><td><asp:Button ID="Button2" runat="server" Text="提交" OnClick="Button2_Click" /> <a href="Admin_Singer.aspx">返回</a></td></tr>
    </table>
    <asp:Label ID="lbAdminName" runat="server"></asp:Label>
</form>
</body>
</html>
