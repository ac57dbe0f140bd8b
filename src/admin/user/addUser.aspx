<%@ Page Language="C#" CodeFile="addUser.aspx.cs" Inherits="admin_user_AddUser" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <uc1:CurrTool ID="CurrTool1" runat="server" />
    <p>
        <asp:HyperLink ID="hy_add" runat="server" Text="[添加新员工]" />
        <asp:HyperLink ID="hy_list" runat="server" Text="[员工列表]" />
    </p>
    <uc1:CurrImage ID="CurrImage1" runat="server" />
    <table>
        <tr id="trUcode" runat="server">
            <td>登录帐号</td>
            <td><asp:TextBox ID="txtUcode" runat="server" /></td>
        </tr>
        <tr>
            <td>登录密码</td>
            <td><asp:TextBox ID="txtUpwd" runat="server" TextMode="Password" /> <asp:Label ID="lbUpwd" runat="server" /><asp:Literal ID="LitUpwd" runat="server" Visible="false" /></td>
        </tr>
        <tr>
            <td>邮箱</td>
            <td><asp:TextBox ID="txtMail" runat="server" /></td>
        </tr>
        <tr>
            <td>手机</td>
            <td><asp:TextBox ID="txtMobile" runat="server" /></td>
        </tr>
        <tr id="trUpwd2" runat="server">
            <td>工号</td>
            <td><asp:TextBox ID="txtUpwd2" runat="server" /></td>
        </tr>
        <tr>
            <td>姓名</td>
            <td><asp:TextBox ID="txtNikName" runat="server" /></td>
        </tr>
        <tr>
            <td>生日</td>
            <td><asp:TextBox ID="txtBirthday" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Literal ID="LitHeadFlag" runat="server" Text="员工所在组" /></td>
            <td><asp:DropDownList ID="DropHeadFlag" runat="server" DataTextField="BaseName" DataValueField="BaseNo" /></td>
        </tr>
        <tr>
            <td>性别</td>
            <td><asp:DropDownList ID="DropSex" runat="server" /></td>
        </tr>
        <tr id="trDropIsDet" runat="server">
            <td>状态</td>
            <td><asp:DropDownList ID="DropIsDet" runat="server" /></td>
        </tr>
    </table>
    <asp:Button ID="BtnArchive" runat="server" Text="保存" OnClick="BtnArchive_Click" />
</asp:Content>
