/*
 * Lists either staff or members from UserInfo in a paged grid, picking the mode from the IsUser
 * query string. On first load it checks the caller's right, fills the group dropdown, sets the
 * links and grid columns for the mode, and binds the first page through ShowList. ShowList builds
 * a WHERE string and hands it, with table, columns and a row count, to the FenYe1 pager.
 * Single-row actions read the grid's SelectedItem, while lock, unlock and delete read each row's
 * ChkSelect checkbox and UId literal. Those bulk actions then rebind through btnSearch_Click, and
 * the edit and record pages get a return address under the cookie key StrUrl.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using mttShopBL;
using SengGuipin;

public partial class admin_user_UserList : conn
{
    /// <summary>
    /// Holds the StrUrl return address and the UserListSelect row index that this page writes.
    /// </summary>
    clsCookie cookie = new clsCookie();

    /// <summary>
    /// Static, so it is shared by every request in the application; this code only ever sets it to
    /// true.
    /// </summary>
    public static bool BlJiFen;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The right key is the lowercased raw URL with "/admin/" removed, so
        // "/admin/user/UserList.aspx?IsUser=0" is checked as "user/userlist.aspx?isuser=0", query
        // string included.
        if (!UserRight(Request.RawUrl.ToLower().Replace("/admin/", "")))
        {
            Response.Redirect("../FrameMain.aspx?Err=2");
        }

        if (!IsPostBack)
        {
            if (VarValue("Integral")=="true")
            {
                BlJiFen = true;
            }
            //下拉岗位选择
            DropGroup();
            string strWhere = "";
            if (IsUser == true)
            {
                clsDropList.RadioYgStacts(RadioIsDet);
                hy_add.NavigateUrl = "addUser.aspx";
                hy_list.NavigateUrl = "UserList.aspx";
                hy_Group.NavigateUrl = "../base/BaseTable.aspx?Type=02&Group=1";
                CurrTool1.Title = "员工列表";
            }
            else
            {
                clsDropList.RadioUserStacts(RadioIsDet);
                BtnZc.Visible = true;
                BtnZcJl.Visible = true;
                hy_add.Text = "[添加新会员]";
                hy_list.Text = "[会员列表]";
                hy_Group.Text = "[会员组管理]";
                hy_add.NavigateUrl = "addUser.aspx?IsUser=0";
                hy_list.NavigateUrl = "UserList.aspx?IsUser=0";
                hy_Group.NavigateUrl = "../base/BaseTable.aspx?Type=02&Group=0";
                CurrTool1.Title = "会员列表";
            }
            // Choosing the first item makes ShowList add "isDet != 1", so the first view shows
            // only active staff or unlocked members.
            RadioIsDet.Items[0].Selected = true;
            ShowList(strWhere);

            clsJavaScript.ShowConfirm(BtnDelete, "确认删除！\\n删除后数据将不可恢复");

            if (IsUser == false)
            {
                // Column indexes are positional and must match the grid's declared column order;
                // staff mode hides columns 7 to 11, member mode hides 2 and 5 and shows 10 only
                // when BlJiFen is set.
                DataGrid1.Columns[5].Visible = false;
                DataGrid1.Columns[4].HeaderText = "会员昵称";
                DataGrid1.Columns[6].HeaderText = "会员等级";
                DataGrid1.Columns[2].Visible = false;
                if (!BlJiFen)
                {
                    DataGrid1.Columns[10].Visible = false;
                }
            }
            else 
            {
                DataGrid1.Columns[7].Visible = false;
                DataGrid1.Columns[8].Visible = false;
                DataGrid1.Columns[9].Visible = false;
                DataGrid1.Columns[10].Visible = false;
                DataGrid1.Columns[11].Visible = false;
            }
        }
    }
    //下拉岗位选择
    protected void DropGroup()
    {
        // Staff groups are the BaseTable rows of type 02 whose BaseNo contains 'A'; charIndex
        // returns 0 when 'A' is absent, which marks member groups.
        string strWhere = "";
        string strColumnName = "";
        DataTable dataTable = new DataTable();
        if (IsUser)
        {
            strWhere = " WHERE charIndex('A',BaseNo)>0 and BaseType='02' ORDER BY Sort";
            strColumnName = "BaseName,BaseNo";
            dataTable = BLBaseTable.getDtb("YuanGongTn", strWhere, strColumnName);
        }
        else
        {
            strWhere = " WHERE charIndex('A',BaseNo)<=0 and BaseType='02' ORDER BY Sort";
            strColumnName = "BaseName,BaseNo";
            dataTable= BLBaseTable.getDtb("UserTn", strWhere, strColumnName);
        }
        DropHeadFlag.DataSource = dataTable;
        DropHeadFlag.DataBind();
        // The "all" entry is appended after DataBind so it lands last and stays selected, and its
        // value "0" is the sentinel ShowList skips.
        if (IsUser)
        {
            hyUser.Visible = false;
            DropHeadFlag.Items.Add("所有员工");
            DropHeadFlag.Items[DropHeadFlag.Items.Count - 1].Value = "0";
        }
        else
        {
            hyUser.Visible = true;
            DropHeadFlag.Items.Add("所有会员");
            DropHeadFlag.Items[DropHeadFlag.Items.Count - 1].Value = "0";
        }
        DropHeadFlag.Items[DropHeadFlag.Items.Count - 1].Selected = true;

    }
    //显示列表
    private void ShowList(string strWhere)
    {
        FenYe1.CkeFrist = "admin_userList";
        FenYe1.GridName = "DataGrid1";
        FenYe1.MasterName = "contentplaceholder1";//母版模式
        FenYe1.IsMaster = 1;//母版模式
        // "1 = 1" lets every later condition start with "and" whatever filters apply.
        string strtable = " WHERE 1 = 1 ";
        if (IsUser == true)
        {
            strtable += " and charIndex('A',BaseNo)>0 ";
        }
        else
        {
            strtable += " and charIndex('A',BaseNo)<=0 ";
        }
        // If neither of the first two radio items is selected, no isDet condition is added and
        // both states are listed.
        if (RadioIsDet.Items[0].Selected)
        {
            strtable += " and isDet != 1";
        }
        else if (RadioIsDet.Items[1].Selected)
        {
            strtable += " and isDet = 1";
        }
        if (DropHeadFlag.SelectedValue != "0")
        {
            // The selected group is compared with BaseNo, the same column that separates staff
            // from members.
            strtable += " and BaseNo='" + DropHeadFlag.SelectedValue + "'";
        }
        // The search clause goes after the fixed filters and before ORDER BY, which is added only
        // to the pager's Where.
        strtable += strWhere;
        FenYe1.Where = strtable + " ORDER BY a.Uid desc";
        // The left join keeps users whose HeadFlag matches no type 02 row; their BaseName is null.
        FenYe1.TableName = "UserInfo as a left join (select BaseName,BaseNo FROM BaseTable WHERE BaseType=02) as b on a.HeadFlag=b.BaseNo ";
        string strColumnName = "Ucode,Mail,UserName,Birthday,Sex,a.Uid,Upwd2,BaseName,Points,Money,Mobile,case Isjifo when '1' then '已验证' else '' end as IsMail";
        if(IsUser)
        {
            strColumnName += ",case IsDet when 1 then '离职' else '在职' end as stats";
        }
        else
        {
            strColumnName += ",case IsDet when 1 then '锁定' else '正常' end as stats";
        }
        FenYe1.ArrFile =strColumnName;
        // The count uses the same table and filter without ORDER BY, so the pager's page total
        // matches the rows it binds.
        FenYe1.Count = Convert.ToInt32(clsCommon.CountTable("UserInfoCountTn", FenYe1.TableName, strtable, "Uid"));
        FenYe1.Type = 3;
        FenYe1.dataBind();
        // Items holds only the rows of the bound page, so an empty page disables every action
        // button.
        if (DataGrid1.Items.Count == 0)
        {
            BtnEdit.Enabled = false;
            BtnDelete.Enabled = false;
            btnAll.Enabled = false;
            btnInverse.Enabled = false;
            btnLock.Enabled = false;
            btnUnLock.Enabled = false;
        }
        else
        {
            BtnEdit.Enabled = true;
            BtnDelete.Enabled = true;
            btnAll.Enabled = true;
            btnInverse.Enabled = true;
            btnLock.Enabled = true;
            btnUnLock.Enabled = true;
        }
    }
    //搜索列表
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        string strWhere = " ";
        if (txtSeach.Text != "")
        {
            // Single quotes are doubled before going into a SQL literal, so O'Neil becomes
            // O''Neil.
            string strKey = txtSeach.Text.Replace("'", "''");
            #region 搜索数据表
            // Matches Ucode exactly or UserName as a substring; staff mode also matches Upwd2
            // exactly.
            strWhere += " AND (Ucode='" + strKey + "' OR "
                + " UserName LIKE '%" + strKey + "%'";
            if (IsUser)
            {
                strWhere += " OR Upwd2='" + strKey + "'";
            }
            strWhere += " )";
            #endregion
            ShowList(strWhere);
        }
        else
        {
            // Empty search text passes a single space, which adds no condition.
            ShowList(strWhere);
        }
    }
    //会员储值
    protected void BtnZc_Click(object sender, EventArgs e)
    {
        if (!SelectedRow())//判断有选择行
        {
            return;
        }
        // SelectedRow has already confirmed a selected row, so UserId can read it.
        Response.Redirect("AddPrepaid.aspx?Uid=" + UserId);
    }
    //会员储值记录
    protected void BtnZcJl_Click(object sender, EventArgs e)
    {
        if (!SelectedRow())//判断有选择行
        {
            return;
        }
        // The record page can send the user back to the member list through StrUrl.
        string RequestUrl = "UserList.aspx?IsUser=0";
        cookie.AddCkeSession("StrUrl", RequestUrl);
        Response.Redirect("PrepaidList.aspx?Uid=" + UserId);
    }
    //会员积分
    protected void BtnInt_Click(object sender, EventArgs e)
    {
        if (!SelectedRow())//判断有选择行
        {
            return;
        }
        Response.Redirect("AddPoints.aspx?Uid=" + UserId);
    }
    //会员积分记录
    protected void BtnIntJl_Click(object sender, EventArgs e)
    {
        if (!SelectedRow())//判断有选择行
        {
            return;
        }
        string RequestUrl = "UserList.aspx?IsUser=0";
        cookie.AddCkeSession("StrUrl", RequestUrl);
        Response.Redirect("PointsList.aspx?Uid=" + UserId);
    }
    //全选
    protected void BtnAll_Click(object sender, EventArgs e)
    {
        int i = 0;
        // Only the rows of the current page are checked.
        for (i = 0; i < DataGrid1.Items.Count; i++)
        {
            CheckBox chkExp = (CheckBox)DataGrid1.Items[i].FindControl("ChkSelect");
            chkExp.Checked = true;
        }
    }
    //反选
    protected void btnInverse_Click(object sender, EventArgs e)
    {
        int i = 0;
        for (i = 0; i < DataGrid1.Items.Count; i++)
        {
            CheckBox chkExp = (CheckBox)DataGrid1.Items[i].FindControl("ChkSelect");
            if (chkExp.Checked)
            {
                chkExp.Checked = false;
            }
            else
            {
                chkExp.Checked = true;
            }
        }
    }
    //锁定用户
    protected void btnLock_Click(object sender, EventArgs e)
    {
        // cloose guarantees at least one ticked row, so the id list below is never empty.
        if (!cloose())//判断有选择项
        {
            return;
        }
        int i = 0;
        string strWhere = " WHERE Uid in (";
        for (i = 0; i < DataGrid1.Items.Count; i++)
        {
            CheckBox chkExp = (CheckBox)DataGrid1.Items[i].FindControl("ChkSelect");
            if (chkExp.Checked)
            {
                Literal ltlCola = (Literal)DataGrid1.Items[i].FindControl("UId");
                strWhere += ltlCola.Text + ",";
            }
        }
        Md_UserInfo model = new Md_UserInfo();
        model.IsDet = true;
        // Drops the trailing comma; ids 3 and 7 give " WHERE Uid in (3,7)".
        strWhere = strWhere.Substring(0, strWhere.Length - 1);
        strWhere += ")";
        BLUserInfo.Update(model, strWhere);
        // Rebinds with the current search text so the grid shows the new state.
        btnSearch_Click(sender, e);
    }
    //解锁用户
    protected void btnUnLock_Click(object sender, EventArgs e)
    {
        if (!cloose())//判断有选择项
        {
            return;
        }
        int i = 0;
        string strWhere = " WHERE Uid in (";
        for (i = 0; i < DataGrid1.Items.Count; i++)
        {
            CheckBox chkExp = (CheckBox)DataGrid1.Items[i].FindControl("ChkSelect");
            if (chkExp.Checked)
            {
                Literal ltlCola = (Literal)DataGrid1.Items[i].FindControl("UId");
                strWhere += ltlCola.Text + ",";
            }
        }
        Md_UserInfo model = new Md_UserInfo();
        model.IsDet = false;
        strWhere = strWhere.Substring(0, strWhere.Length - 1);
        strWhere += ")";
        BLUserInfo.Update(model, strWhere);
        btnSearch_Click(sender, e);
    }
    //添加用户
    protected void BtnInsert_Click(object sender, EventArgs e)
    {
        // Keeps member mode in the return address so the add page can come back to the same list.
        string RequestUrl = "UserList.aspx" + (IsUser ? "" : "?IsUser=0");
        cookie.AddCkeSession("StrUrl", RequestUrl);
        if (IsUser)
        {
            Response.Redirect("addUser.aspx");
        }
        else
        {
            Response.Redirect("addUser.aspx?IsUser=0");
        }
    }
    //修改
    protected void BtnEdit_Click(object sender, EventArgs e)
    {
        if (!SelectedRow())//判断有选择行
        {
            return;
        }

        string RequestUrl = "UserList.aspx" + (IsUser ? "" : "?IsUser=0");
        cookie.AddCkeSession("StrUrl", RequestUrl);
        if (IsUser)
        {

            Response.Redirect("addUser.aspx?Uid=" + UserId);
        }
        else
        {
            // ASP.NET query-string lookup ignores case, so "isUser=0" is read as IsUser=0.
            Response.Redirect("addUser.aspx?isUser=0&Uid=" + UserId);
        }
    }
    //删除用户
    protected void BtnDelete_Click(object sender, EventArgs e)
    {
        if (!cloose())//判断有选择项
        {
            return;
        }
        int i = 0;
        // Counts the checked rows for the stored row index adjustment below.
        int DelCount = 0;//被删除的用户数
        string strWhere = " WHERE Uid in (";
        for (i = 0; i < DataGrid1.Items.Count; i++)
        {
            CheckBox chkExp = (CheckBox)DataGrid1.Items[i].FindControl("ChkSelect");
            if (chkExp.Checked)
            {
                DelCount += 1;
                Literal ltlCola = (Literal)DataGrid1.Items[i].FindControl("UId");
                strWhere += ltlCola.Text + ",";
            }
        }
        strWhere = strWhere.Substring(0, strWhere.Length - 1);
        strWhere += ")";
        BLUserInfo.Delete(strWhere);


        // Runs after the delete, so it relies on the posted-back grid still holding each checked
        // row and its name cell; one log entry is written per row.
        for (i = 0; i < DataGrid1.Items.Count; i++)
        {
            CheckBox chkExp = (CheckBox)DataGrid1.Items[i].FindControl("ChkSelect");
            if (chkExp.Checked)
            {
                // Cell 4 is read as the user's display name for the log text.
                string strUserName = DataGrid1.Items[i].Cells[4].Text;
                Md_System_Log model = new Md_System_Log();
                if (IsUser)
                {
                    model.LogFileName = "修改员工状态！";
                    model.LogContent = Session["LoginUserName"].ToString() + "成功将 " + strUserName + " 员工删除";
                }
                else
                {
                    model.LogFileName = "锁定会员！";
                    model.LogContent = Session["LoginUserName"].ToString() + "成功删除 " + strUserName + " 会员";
                }

                model.Logtype = 0;
                // Needs LoginUid and LoginUserName in session; ToString on a missing value throws.
                model.UserId = Convert.ToInt32(Session["LoginUid"]);
                model.UserName = Session["LoginUserName"].ToString();
                BLSystem_Log.Insert(model);
            }
        }

        // Lowers the stored row index by the number deleted; a stored 5 with 2 deletions becomes
        // 3.
        cookie.AddCkeSession("UserListSelect", (Convert.ToInt32(cookie.CkeSession["UserListSelect"]) - DelCount).ToString());
        btnSearch_Click(sender, e);//重新WHERE条件查询
    }

    //重定义DataGrid行为
    //**********************************************************************************************
    protected void UserLink(object sender, EventArgs e)
    {
        // Saves the selected row's index on the current page in the cookie session.
        cookie.AddCkeSession("UserListSelect", DataGrid1.SelectedIndex.ToString());//传当前页记录号
    }
    /// <summary>
    /// Only IsUser=0 selects member mode; a missing or other value means staff.
    /// </summary>
    protected bool IsUser
    {
        get
        {
            string IsUserBol = Request.QueryString["IsUser"];
            if (IsUserBol == "0")
            {
                return false;
            }
            else {
                return true;
            }
        }
    }
    protected string UserId
    {
        get
        {
            // Throws when no row is selected, so every caller checks SelectedRow first.
            Literal ltlUserId = (Literal)DataGrid1.SelectedItem.FindControl("Uid");
            return ltlUserId.Text;
        }
    }
    protected bool cloose()
    {
        // Scans every row without stopping early and alerts the user when none is ticked.
        bool a = false;
        int i = 0;//判断是否选择
        for (i = 0; i < DataGrid1.Items.Count; i++)
        {
            CheckBox chkExp = (CheckBox)DataGrid1.Items[i].FindControl("ChkSelect");
            if (chkExp.Checked == true)
            {
                a = true;
            }
        }
        if (a == false)
        {
            clsJavaScript.Show("请选择需要操作的项！");
        }
        return a;
    }
    protected bool SelectedRow()
    {
        // Alerts and returns false when no grid row is selected, which stops the single-row
        // actions.
        if (DataGrid1.SelectedItem == null)
        {
            clsJavaScript.Show("请选择需要操作的项！");
            return false;
        }
        return true;
    }
}
