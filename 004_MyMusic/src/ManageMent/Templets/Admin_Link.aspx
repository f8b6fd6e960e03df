<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_Link.aspx.cs" Inherits="MyMusic.ManageMent.Templets.Admin_Link" %>
<!DOCTYPE html>
<html>
<head>
    <title>友情链接</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        <asp:TextBox ID="txtKW" runat="server" OnTextChanged="txtKW_TextChanged"></asp:TextBox>
        <asp:Button ID="btnSearch" runat="server" Text="搜索" OnClick="btnSearch_Click" />
        <a href="Do_Link.aspx?a=add">添加</a>
    </div>
    <asp:GridView ID="gView" runat="server" AutoGenerateColumns="true" AllowPaging="true" PageSize="18" OnRowDataBound="gView_RowDataBound" OnPageIndexChanging="gView_PageIndexChanging">
    </asp:GridView>
    <asp:Label ID="lblInfo" runat="server"></asp:Label>
    <div>
        <asp:Button ID="btnFrist" runat="server" Text="首页" OnClick="btnFrist_Click" />
        <asp:Button ID="btnPre" runat="server" Text="上一页" OnClick="btnPre_Click" />
        <asp:DropDownList ID="ddlPageIndex" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageIndex_SelectedIndexChanged"></asp:DropDownList>
        <asp:Button ID="btnNext" runat="server" Text="下一页" OnClick="btnNext_Click" />
        <asp:Button ID="btnEnd" runat="server" Text="尾页" OnClick="btnEnd_Click" />
    </div>
    </form>
</body>
</html>
