<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Do_Music.aspx.cs" Inherits="MyMusic.ManageMent.Music.Do_Music" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>歌曲</title>
</head>
<body>
<form id="form1" runat="server">
    <table>
        <tr><td>歌曲ID</td><td><asp:TextBox ID="txtConsumeID" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
        <tr><td>歌曲名称</td><td><asp:TextBox ID="txtSubject" runat="server"></asp:TextBox></td></tr>
        <tr><td>播放地址</td><td><asp:TextBox ID="txtPlayUrl" runat="server" Columns="60"></asp:TextBox></td></tr>
        <tr><td>LRC歌词</td><td><asp:TextBox ID="txtLrcContent" runat="server" TextMode="MultiLine" Rows="8" Columns="60"></asp:TextBox></td></tr>
        <tr><td>文本歌词</td><td><asp:TextBox ID="txtTextContent" runat="server" TextMode="MultiLine" Rows="8" Columns="60"></asp:TextBox></td></tr>
        <tr><td></td><td><asp:Button ID="Button2" runat="server" Text="提交" OnClick="Button2_Click" /> <a href="Admin_Music.aspx">返回</a></td></tr>
    </table>
</form>
</body>
</html>
