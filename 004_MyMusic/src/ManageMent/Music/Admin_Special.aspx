<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_Special.aspx.cs" Inherits="MyMusic.ManageMent.Music.Admin_Special" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>专辑管理</title>
</head>
<body>
<form id="form1" runat="server">
    <script type="text/javascript">
        function DoCommend(id) {
            var x = new XMLHttpRequest();
            x.open("GET", "../AjaxAction/Admin_Do.aspx?a=recom&typeid=2&spid=" + id + "&t=" + new Date().getTime(), true);
            x.onreadystatechange = function () { if (x.readyState == 4) location.reload(); };
            x.send(null);
        }
    </script>
    <div>
        <a href="Admin_Special.aspx?page=1">全部</a>
        <asp:Repeater ID="Repeater1" runat="server">
            <ItemTemplate><a href="Admin_Special.aspx?page=1&amp;stid=<%# Eval("SingerTypeID") %>"><%# Eval("SingerTypeName") %></a> </ItemTemplate>
        </asp:Repeater>
    </div>
    <asp:TextBox ID="txtKW" runat="server" AutoPostBack="true" OnTextChanged="txtKW_TextChanged"></asp:TextBox>
    <asp:Button ID="btnSearch" runat="server" Text="搜索" OnClick="btnSearch_Click" />
    <asp:GridView ID="gView" runat="server" AutoGenerateColumns="true" OnRowDataBound="gView_RowDataBound" OnPageIndexChanging="gView_PageIndexChanging">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Button ID="Button1" runat="server" Text="删除所选" OnClick="Button1_Click" />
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
