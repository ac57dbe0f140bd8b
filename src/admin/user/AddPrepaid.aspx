<%@ Page Language="C#" CodeFile="AddPrepaid.aspx.cs" Inherits="admin_user_AddPrepaid" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:CurrTool ID="CurrTool1" runat="server" />
    <p>
        <asp:HyperLink ID="hy_add" runat="server" Text="[充值]" />
        <asp:HyperLink ID="hy_record" runat="server" Text="[充值记录]" />
        <asp:HyperLink ID="hy_List" runat="server" Text="[会员列表]" />
    </p>
    <p>现有余额：<asp:Label ID="OldMoney" runat="server" /></p>
    <p>充值金额：<asp:TextBox ID="Money" runat="server" /></p>
    <p>备注：<asp:TextBox ID="txtbeizhu" runat="server" /></p>
    <asp:Button ID="BtnArchive" runat="server" Text="充值" OnClick="BtnArchive_Click" />
    <asp:Button ID="BtnLeave" runat="server" Text="返回" OnClick="BtnLeave_Click" />
</asp:Content>
