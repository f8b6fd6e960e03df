<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_BangList.aspx.cs" Inherits="MyMusic.ManageMent.Music.Admin_BangList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>榜单管理</title>
</head>
<body>
<form id="form1" runat="server">
    <a href="Do_BangList.aspx?a=add">添加榜单</a>
    <asp:TextBox ID="txtKW" runat="server" AutoPostBack="true" OnTextChanged="txtKW_TextChanged"></asp:TextBox>
    <asp:Button ID="btnSearch" runat="server" Text="搜索" OnClick="btnSearch_Click" />
    <asp:GridView ID="gView" runat="server" AutoGenerateColumns="true" OnRowDataBound="gView_RowDataBound" OnPageIndexChanging="gView_PageIndexChanging">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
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
