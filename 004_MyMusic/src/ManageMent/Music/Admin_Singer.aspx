<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_Singer.aspx.cs" Inherits="MyMusic.ManageMent.Music.Admin_Singer" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>歌手管理</title>
</head>
<body>
<form id="form1" runat="server">
    <a href="Do_Singer.aspx?a=add">添加歌手</a>
    <div>
        <a href="Admin_Singer.aspx?page=1">全部</a>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate><a href="Admin_Singer.aspx?page=1&amp;st=<%# Eval("SingerTypeID") %>"><%# Eval("SingerTypeName") %></a> </ItemTemplate>
        </asp:Repeater>
    </div>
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
