<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_Comment.aspx.cs" Inherits="MyMusic.ManageMent.Comment.Admin_Comment" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>评论管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <div>
        <asp:TextBox ID="txtKW" runat="server" OnTextChanged="txtKW_TextChanged"></asp:TextBox>
        <asp:Button ID="btnSearch" runat="server" Text="搜索" OnClick="btnSearch_Click" />
    </div>
    <asp:GridView ID="gView" runat="server" AutoGenerateColumns="true" AllowPaging="true" PageSize="18" OnRowDataBound="gView_RowDataBound" OnPageIndexChanging="gView_PageIndexChanging">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:CheckBox ID="CheckBox1" runat="server" /></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Label ID="lblInfo" runat="server"></asp:Label>
    <asp:Button ID="Button1" runat="server" Text="删除选中" OnClick="Button1_Click" />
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
