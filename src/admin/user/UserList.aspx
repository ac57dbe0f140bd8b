<%@ Page Language="C#" CodeFile="UserList.aspx.cs" Inherits="admin_user_UserList" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:CurrTool ID="CurrTool1" runat="server" />
    <p>
        <asp:HyperLink ID="hy_add" runat="server" Text="[添加新员工]" />
        <asp:HyperLink ID="hy_list" runat="server" Text="[员工列表]" />
        <asp:HyperLink ID="hy_Group" runat="server" Text="[员工组管理]" />
        <asp:HyperLink ID="hyUser" runat="server" Text="[员工列表]" NavigateUrl="UserList.aspx" />
    </p>
    <p>
        <asp:RadioButtonList ID="RadioIsDet" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
        <asp:DropDownList ID="DropHeadFlag" runat="server" DataTextField="BaseName" DataValueField="BaseNo" />
        <asp:TextBox ID="txtSeach" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="搜索" OnClick="btnSearch_Click" />
    </p>
    <asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanged="UserLink" SelectedItemStyle-BackColor="#FFFFCC">
        <Columns>
            <asp:TemplateColumn>
                <ItemTemplate>
                    <asp:CheckBox ID="ChkSelect" runat="server" />
                    <asp:Literal ID="Uid" runat="server" Text='<%# Eval("Uid") %>' />
                </ItemTemplate>
            </asp:TemplateColumn>
            <asp:ButtonColumn CommandName="Select" Text="选择" />
            <asp:BoundColumn DataField="Ucode" HeaderText="帐号" />
            <asp:BoundColumn DataField="Mail" HeaderText="邮箱" />
            <asp:BoundColumn DataField="UserName" HeaderText="姓名" />
            <asp:BoundColumn DataField="Upwd2" HeaderText="工号" />
            <asp:BoundColumn DataField="BaseName" HeaderText="所在组" />
            <asp:BoundColumn DataField="Mobile" HeaderText="手机" />
            <asp:BoundColumn DataField="Money" HeaderText="余额" />
            <asp:BoundColumn DataField="IsMail" HeaderText="邮箱验证" />
            <asp:BoundColumn DataField="Points" HeaderText="积分" />
            <asp:BoundColumn DataField="Birthday" HeaderText="生日" />
            <asp:BoundColumn DataField="stats" HeaderText="状态" />
        </Columns>
    </asp:DataGrid>
    <uc1:FenYe ID="FenYe1" runat="server" />
    <p>
        <asp:Button ID="btnAll" runat="server" Text="全选" OnClick="BtnAll_Click" />
        <asp:Button ID="btnInverse" runat="server" Text="反选" OnClick="btnInverse_Click" />
        <asp:Button ID="btnLock" runat="server" Text="锁定" OnClick="btnLock_Click" />
        <asp:Button ID="btnUnLock" runat="server" Text="解锁" OnClick="btnUnLock_Click" />
        <asp:Button ID="BtnDelete" runat="server" Text="删除" OnClick="BtnDelete_Click" />
        <asp:Button ID="BtnInsert" runat="server" Text="添加" OnClick="BtnInsert_Click" />
        <asp:Button ID="BtnEdit" runat="server" Text="修改" OnClick="BtnEdit_Click" />
        <asp:Button ID="BtnZc" runat="server" Text="储值" OnClick="BtnZc_Click" Visible="false" />
        <asp:Button ID="BtnZcJl" runat="server" Text="储值记录" OnClick="BtnZcJl_Click" Visible="false" />
        <asp:Button ID="BtnInt" runat="server" Text="积分" OnClick="BtnInt_Click" />
        <asp:Button ID="BtnIntJl" runat="server" Text="积分记录" OnClick="BtnIntJl_Click" />
    </p>
</asp:Content>
