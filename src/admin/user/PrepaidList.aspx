<%@ Page Language="C#" CodeFile="PrepaidList.aspx.cs" Inherits="admin_user_PrepaidList" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:CurrTool ID="CurrTool1" runat="server" />
    <p>
        <asp:HyperLink ID="hy_add" runat="server" Text="[充值]" />
        <asp:HyperLink ID="hy_record" runat="server" Text="[充值记录]" />
        <asp:HyperLink ID="hy_List" runat="server" Text="[会员列表]" />
    </p>
    <p>
        从 <asp:TextBox ID="Time1" runat="server" /> 到 <asp:TextBox ID="Time2" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="搜索" OnClick="btnSearch_Click" />
    </p>
    <asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundColumn DataField="Money" HeaderText="金额" />
            <asp:BoundColumn DataField="beizhu" HeaderText="备注" />
            <asp:BoundColumn DataField="Ptime" HeaderText="时间" />
        </Columns>
    </asp:DataGrid>
    <uc1:FenYe ID="FenYe1" runat="server" />
    <asp:Button ID="BtnLeave" runat="server" Text="返回" OnClick="BtnLeave_Click" />
</asp:Content>
