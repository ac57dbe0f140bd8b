/*
 * Lets an administrator top up a member's money balance and records each top-up. Page_Load checks
 * permission, turns away a missing or non-integer Uid, and on first load shows the current balance
 * and the member's name and sets the links. BtnArchive_Click checks the amount and note, stores
 * the summed balance on the user record, adds a row to the Prepaid table that PrepaidList
 * displays, logs it and reloads this page.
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


public partial class admin_user_AddPrepaid : conn
{  
    clsCookie cookie = new clsCookie(); 

    protected void Page_Load(object sender, EventArgs e)
    {       
        if (!this.UserRight("userInfo/UserList.aspx?isUser=0"))
            Response.Redirect("../FrameMain.aspx?Err=2");

        // strUid is "0" whenever Uid is absent or not an integer, so the page stops here rather
        // than look up user 0.
        if (strUid == "0")
        {
            clsJavaScript.ShowAndRedirect("参数错误!", "UserList.aspx?isUser=0");
            return;
        }

        if (!IsPostBack)
        {
            DataTable dt = mttShopBL.BLUserInfo.getDtb("AddPrepTn", " WHERE Uid=" + strUid, " Money,UserName ");

            if (dt == null)
                return;


            if (dt.Rows.Count > 0)
            {
                OldMoney.Text = dt.Rows[0]["Money"].ToString();
                CurrTool1.Title = "给 <b>" + dt.Rows[0]["UserName"].ToString() + "</b> 会员充值";

                // Index 1 is UserName because the field list above asks for Money and then
                // UserName.
                hy_add.Text = "[给" + dt.Rows[0][1].ToString()+ "充值]";
                hy_add.NavigateUrl = "AddPrepaid.aspx?Uid=" + strUid;
            }

            hy_record.NavigateUrl = "PrepaidList.aspx?Uid=" + strUid;
            hy_List.NavigateUrl = "UserList.aspx?isUser=0";

        }


    }

    protected string strUid
    {
        get
        {
            string tempStr = Request.QueryString["Uid"];
            int intid = 0;
            try
            {
                intid = Convert.ToInt32(tempStr);
            }
            catch
            {
            }

            return intid.ToString();
        }
    }

    protected void BtnArchive_Click(object sender, EventArgs e)
    {
        if (Money.Text == "")
        {
            clsJavaScript.Show("金额不能为空");
            return;
        }

        if (txtbeizhu.Text == "")
        {
            clsJavaScript.Show("备注不能为空");
            return;
        }


        Md_UserInfo iMd = new Md_UserInfo();
        try
        {
            Convert.ToDouble(Money.Text);
        }
        catch (Exception ex)
        {
            clsJavaScript.Show(ex.Message);
            return;        
        }
        // The new balance is the stored Money plus the entry, which has already parsed above: 50.5
        // stored and 20 entered gives 70.5.
        iMd.Money = Convert.ToDouble(getUserField(strUid, "Money")) + Convert.ToDouble(Money.Text);

        string strWhere = " WHERE Uid=" + strUid;

        mttShopBL.BLUserInfo.Update(iMd, strWhere);

        Md_Prepaid ipMd = new Md_Prepaid();
        // The note passes through FilterHTML with 100 as its second argument before it is stored.
        ipMd.beizhu = clsCommon.FilterHTML(txtbeizhu.Text, 100);
        ipMd.Money = Convert.ToDouble(Money.Text);
        ipMd.UserId=Convert.ToInt32(strUid);
        ipMd.UserName = getUserField(strUid, "UserName");
        BLPrepaid.Insert(ipMd);

        string strTips = "给 " + ipMd.UserName + " [会员Id号：" + strUid + "] 充值：" + Money.Text + " 成功！";
        addLogs(strTips, 0);

        clsJavaScript.ShowAndRedirect("操作成功", "AddPrepaid.aspx?Uid=" + strUid);

    }
    protected void BtnLeave_Click(object sender, EventArgs e)
    {
        Response.Redirect("UserList.aspx?isUser=0");
    }
}
