/*
 * Gates this page on the permission named by its own URL and does nothing else; the click handlers
 * and list methods have no statements.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using mttShopBL;
using SengGuipin;

public partial class admin_user_UserRight : conn
{
    conn conn = new conn();
  

    protected void Page_Load(object sender, EventArgs e)
    {
        // RawUrl, query included, is lower-cased and "/admin/" is stripped, so
        // "/admin/user/UserRight.aspx" checks "user/userright.aspx".
        if (!UserRight(Request.RawUrl.ToLower().Replace("/admin/", "")))
            Response.Redirect("../FrameMain.aspx?Err=2");

       
    }
 

    protected void seach_Click(object sender, EventArgs e)
    {
    }
    protected void NewList()
    {
    }
    protected void btnEnd()
    {
    }
    protected void butSx_Click(object sender, EventArgs e)
    {
    }

    protected void showList()
    {
    }
    protected void BtnArchive_Click(object sender, EventArgs e)
    {
    }
}
