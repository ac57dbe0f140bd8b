<%@ Page Language="C#" CodeFile="FrameMain.aspx.cs" Inherits="admin_FrameMain" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Literal ID="LitErr" runat="server" Text="<p>您没有访问该页面的权限！</p>" />
    <h2>员工登录</h2>
    <p>帐号：<asp:TextBox ID="txtUcode" runat="server" /></p>
    <p>密码：<asp:TextBox ID="txtUpwd" runat="server" TextMode="Password" /></p>
    <asp:Button ID="BtnLogin" runat="server" Text="登录" OnClick="BtnLogin_Click" />
</asp:Content>
