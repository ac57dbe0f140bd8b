<%@ Page Language="C#" CodeFile="UserRight.aspx.cs" Inherits="admin_user_UserRight" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>用户权限</h2>
</asp:Content>
