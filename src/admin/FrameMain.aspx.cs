/*
 * Login page code. It shows a no-rights notice when reached with Err=2. It signs a user in by
 * matching the account, the MD5 password hash and the lock flag in UserInfo, then stores the id
 * and name in the session and goes to the user list.
 */
using System;
using System.Data;
using System.Web.UI;
using mttShopBL;
using SengGuipin;

public partial class admin_FrameMain : Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //Err=2：没有权限
        LitErr.Visible = Request.QueryString["Err"] == "2";
    }

    //员工登录
    protected void BtnLogin_Click(object sender, EventArgs e)
    {
        // The password is compared as the uppercase hash strMd5 produces. In SQL, IsDet != 1 is
        // not true when IsDet is NULL, so such rows are excluded along with locked ones.
        string strWhere = " WHERE Ucode='" + txtUcode.Text.Replace("'", "''") + "' and Upwd='" + clsCommon.strMd5(txtUpwd.Text) + "' and IsDet != 1";
        DataTable dt = BLUserInfo.getDtb("LoginTn", strWhere, "Uid,UserName");
        if (dt.Rows.Count == 0)
        {
            clsJavaScript.Show("帐号或密码错误，或帐号已锁定！");
            return;
        }
        // conn.UserRight and conn.addLogs read these two session keys.
        Session["LoginUid"] = dt.Rows[0]["Uid"];
        Session["LoginUserName"] = dt.Rows[0]["UserName"].ToString();
        Response.Redirect("user/UserList.aspx");
    }
}
