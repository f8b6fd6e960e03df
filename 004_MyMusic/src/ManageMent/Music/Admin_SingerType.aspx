<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_SingerType.aspx.cs" Inherits="MyMusic.ManageMent.Music.Admin_SingerType" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>歌手分类</title>
</head>
<body>
<form id="form1" runat="server">
    <a href="Do_SingerType.aspx?a=add">添加分类</a>
    <asp:TextBox ID="txtKW" runat="server" AutoPostBack="true" OnTextChanged="txtKW_TextChanged"></asp:TextBox>
    <asp:Button ID="btnSearch" runat="server" Text="搜索" OnClick="btnSearch_Click" />
    <asp:GridView ID="gView" runat="server" AutoGenerateColumns="true" OnRowDataBound="gView_RowDataBound" OnPageIndexChanging="gView_PageIndexChanging">
    </asp:GridView>
    <asp:Label ID="lblInfo" runat="server"></asp:Label>
    <div>
        <asp:Button ID="btnFrist" runat="server" Text="|&lt;" OnClick="btnFrist_Click" />
        <asp:Button ID="btnPre" runat="server" Text="&lt;" OnClick="btnPre_Click" />
        <asp:DropDownList ID="ddlPageIndex" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageIndex_SelectedIndexChanged"></asp:DropDownList>
        <asp:Button ID="btnNext" runat="server" Text="&gt;" OnClick="btnNext_Click" />
        <asp:Button ID="btnEnd" runat="server" Text="&gt;|" OnClick="btnEnd_Click" />
        共 <%= RecordCount %> 条
    </div>
</form>
</body>
</html>
