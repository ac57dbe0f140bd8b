/*
 * Lets an administrator add to a member's points balance and records each addition. Page_Load
 * checks permission, turns away a missing or non-integer Uid, and on first load shows the current
 * balance and the member's name and sets the navigation links. BtnArchive_Click checks the amount
 * and note, writes the summed total to the user record, and inserts a row into the Integral table
 * that PointsList shows. It then logs the action and reloads this page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using SengGuipin;
using mttShopBL;

public partial class admin_UserInfo_AddPoints : conn
{
    clsCookie cookie = new clsCookie();

    protected void Page_Load(object sender, EventArgs e)
    {
        // The single-argument Response.Redirect ends the response, so nothing below runs for a
        // user without this right.
        if (!this.UserRight("userInfo/UserList.aspx?isUser=0"))
            Response.Redirect("../FrameMain.aspx?Err=2");

        if (strUid == "0")
        {
            clsJavaScript.ShowAndRedirect("参数错误!", "UserList.aspx?isUser=0");
            return;
        }

        if (!IsPostBack)
        {
            // Only Points and UserName are fetched, so column index 1 used below is UserName.
            DataTable dtUser = mttShopBL.BLUserInfo.getDtb("AddPrepTn", " WHERE Uid=" + strUid, " Points,UserName ");

            if (dtUser == null)
                return;

            if (dtUser.Rows.Count > 0)
            {
                OldMoney.Text = dtUser.Rows[0]["Points"].ToString();
                CurrTool1.Title = "给 <b>" + dtUser.Rows[0]["UserName"].ToString() + "</b> 会员增加分值";

                hy_add.Text = "[给" + dtUser.Rows[0][1].ToString() + "增加分值]";
                hy_add.NavigateUrl = "AddPoints.aspx?Uid=" + strUid;
            }

            hy_record.NavigateUrl = "PointsList.aspx?Uid=" + strUid;
            hy_List.NavigateUrl = "UserList.aspx?isUser=0";
        }
    }

    protected string strUid
    {
        get
        {
            string rawId = Request.QueryString["Uid"];
            int parsedId = 0;
            try
            {
                // A missing Uid converts to 0, and non-numeric or overflowing text throws and
                // leaves 0. So "42" yields "42" while "abc" yields "0", and the result is always
                // integer text.
                parsedId = Convert.ToInt32(rawId);
            }
            catch
            {
            }

            return parsedId.ToString();
        }
    }

    protected void BtnArchive_Click(object sender, EventArgs e)
    {
        if (Money.Text == "")
        {
            clsJavaScript.Show("分值不能为空");
            return;
        }

        if (txtbeizhu.Text == "")
        {
            clsJavaScript.Show("备注不能为空");
            return;
        }

        Md_UserInfo userMd = new Md_UserInfo();
        try
        {
            // The amount is parsed here only to reject bad input; the exception message is shown
            // and nothing is written.
            Convert.ToDouble(Money.Text);
        }
        catch (Exception ex)
        {
            clsJavaScript.Show(ex.Message);
            return;
        }
        // The new total is the stored Points plus the entry: 120 stored and 30 entered saves 150.
        userMd.Points = Convert.ToDouble(getUserField(strUid, "Points")) + Convert.ToDouble(Money.Text);

        mttShopBL.BLUserInfo.Update(userMd, " WHERE Uid=" + strUid);

        Md_Integral integralMd = new Md_Integral();
        integralMd.beizhu = clsCommon.FilterHTML(txtbeizhu.Text, 100);
        integralMd.Money = Convert.ToDouble(Money.Text);
        integralMd.UserId = Convert.ToInt32(strUid);
        integralMd.UserName = getUserField(strUid, "UserName");
        BLIntegral.Insert(integralMd);

        addLogs("给 " + integralMd.UserName + " [会员Id号：" + strUid + "] 增加积分：" + Money.Text + " 成功！", 0);

        clsJavaScript.ShowAndRedirect("操作成功", "AddPoints.aspx?Uid=" + strUid);
    }

    protected void BtnLeave_Click(object sender, EventArgs e)
    {
        Response.Redirect("UserList.aspx?isUser=0");
    }
}
