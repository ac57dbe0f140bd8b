/*
 * Shows one member's points history, optionally narrowed to a date range. Page_Load checks
 * permission, rejects a bad Uid, fills the title and links from the member record and binds the
 * full list through ShowList. ShowList builds the filter for the Integral table, which AddPoints
 * writes to, and hands it with the row count to the FenYe1 pager. btnSearch_Click adds Ptime
 * limits and calls ShowList again.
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

public partial class admin_UserInfo_PointsList : conn
{
    clsCookie cookie = new clsCookie();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.UserRight("userInfo/UserList.aspx?isUser=0"))
            Response.Redirect("../FrameMain.aspx?Err=2");

        if (strUid == "0")
        {
            clsJavaScript.ShowAndRedirect("参数错误!", "UserList.aspx?isUser=0");
            return;
        }

        if (!IsPostBack)
        {              
            DataTable dt = mttShopBL.BLUserInfo.getDtb("AddPrepTn", " WHERE Uid=" + strUid, " Money,UserName ");
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {

                    CurrTool1.Title = dt.Rows[0][1].ToString() + " 积分记录";

                    hy_add.Text = "[给" + dt.Rows[0][1].ToString() + "增加积分]";
                    hy_add.NavigateUrl = "AddPoints.aspx?Uid=" + strUid;
                }
            }

            hy_record.NavigateUrl = "PointsList.aspx?Uid=" + strUid;
            hy_List.NavigateUrl = "UserList.aspx?isUser=0";

            ShowList("");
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

    void ShowList(string strWhere)
    {
        FenYe1.CkeFrist = "PointsList";
        FenYe1.GridName = "DataGrid1";
        FenYe1.MasterName = "contentplaceholder1";
        FenYe1.IsMaster = 1;


        string Tn = "Integral";
        string Where = " WHERE Userid=" + strUid + " ";

        // strWhere is either empty or starts with AND, so it extends the user filter.
        Where += strWhere;
        // ORDER BY is added only to the pager's filter; the count below uses the same conditions
        // without it.
        FenYe1.Where = Where + " ORDER BY Uid DESC";
        FenYe1.Count = Convert.ToInt32(clsCommon.CountTable("showlinkTn", Tn, Where, "Uid"));
        FenYe1.TableName = Tn;

        FenYe1.ArrFile = "Money,beizhu,Ptime,Uid";
        FenYe1.Type = 5;
        FenYe1.dataBind();
    }
    protected void BtnLeave_Click(object sender, EventArgs e)
    {
        Response.Redirect("UserList.aspx?isUser=0");
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string Where = "";
        // Either box may be left empty; a filled one must hold text that Convert.ToDateTime
        // accepts.
        if (Time1.Text != "")
        {
            Where += " AND Ptime>'" + Convert.ToDateTime(Time1.Text).ToString() + "'";
        }
        if (Time2.Text != "")
        {
            // One day is added so the end date is inclusive: an end date D becomes Ptime before
            // the midnight that starts D+1, which keeps entries made during D.
            Where += " AND Ptime<'" + Convert.ToDateTime(Time2.Text).AddDays(1).ToString() + "'";
        }
        ShowList(Where);


    }
}
