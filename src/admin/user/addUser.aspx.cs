/*
 * Serves one form for adding or editing either staff or members. Two query values choose the mode:
 * IsUser means staff unless it is exactly "0", and UId gives the record to edit, with "0" meaning
 * insert. Page_Load checks permission, then Bind sets labels, visible rows and drop-down lists,
 * and in edit mode ShowList loads the record into those controls. BtnArchive_Click validates
 * through YanZhan and builds one Md_UserInfo. It then either checks for duplicates and inserts, or
 * updates by id, and finally logs the action and redirects back to this form.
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

public partial class admin_user_AddUser : conn
{
    clsCookie cookie = new clsCookie();
   
  
   

    protected void Page_Load(object sender, EventArgs e)
    {  
       
        if (!this.UserRight("userinfo/adduser.aspx"))
            Response.Redirect("../FrameMain.aspx?Err=2");

        if (!IsPostBack)
        {
            // Bind must run before ShowList, because ShowList selects items in the group and
            // status lists that Bind fills.
            Bind();
            if (!IsInsert)
            {
                ShowList();
            }
        }
    }

    protected void Bind()
    {
        //加载用户组
        DropGroup();
        //加载性别
        clsDropList.DropSex(DropSex);

        //如果是修改
        if (!IsInsert)
        {
            // When editing, the account stays fixed, and a blank password box keeps the stored
            // password (see BtnArchive_Click).
            txtUcode.Enabled = false;
            txtUcode.ToolTip = "不能对账号进行修改!";
            lbUpwd.Text = "不修改密码请留空!";
        }

        //如果是员工
        if (IsUser)
        {   
            CurrTool1.Title = "员工资料管理";
            hy_add.NavigateUrl = "addUser.aspx";
            hy_list.NavigateUrl = "UserList.aspx";
            //如果是新增
            if (IsInsert)
            {               
                CurrImage1.Title = "新增员工资料";
                CurrImage1.Tips = "在这里新增一个同事基本资料";
            }
            else
            {
                CurrImage1.Title = "修改员工资料";
                CurrImage1.Tips = "在这里可以修改一个同事基本资料";
            }
            // Only staff see the second password and status rows; for members both rows are hidden
            // further below.
            trUpwd2.Visible = true;
            trDropIsDet.Visible = true;
            //设置员工状态
            clsDropList.DropYgStacts(DropIsDet);
        }
        else//如果是会员
        {
            //改变链接文字 

            hy_add.NavigateUrl = "addUser.aspx?isUser=0";
            hy_add.Text = "[添加新会员]";
            hy_list.NavigateUrl = "UserList.aspx?IsUser=0";
            hy_list.Text = "[会员列表]";

            LitHeadFlag.Text = "会员所在组";

            CurrTool1.Title = "会员资料管理";
          
            //登录名称称为Email 隐藏原来的帐号条目
            trUcode.Visible = false;

            //如果是新增
            if (IsInsert)
            {     
                CurrImage1.Title = "新增一个新会员";
                CurrImage1.Tips = "在这里新增会员的基本资料;";
            }
            else
            {                
                CurrImage1.Title = "修改会员资料";
                CurrImage1.Tips = "在这里可以修改会员基本资料;";
            }
            //设置会员状态
            clsDropList.DropUserStacts(DropIsDet);
            trUpwd2.Visible = false;
            trDropIsDet.Visible = false;
        }

    }

    protected void DropGroup()
    { 
     
        // Staff groups are BaseType '02' rows whose BaseNo contains the letter A, and member
        // groups are the '02' rows without it, both in Sort order.
        string Where = "";
        string Field = "";
        DataTable dt = new DataTable();
        //如果是员工
        if (IsUser)
        {
            // 加载员工所在组
            Where = " WHERE charIndex('A',BaseNo)>0 and BaseType='02' ORDER BY Sort";
            Field = "BaseName,BaseNo";
          dt=BLBaseTable.getDtb("YuanGongTn",Where,Field);

        }
        else//如果是会员
        {
            // 加载会员组
            Where = " WHERE charIndex('A',BaseNo)<=0 and BaseType='02' ORDER BY Sort";
            Field = "BaseName,BaseNo";
            dt = BLBaseTable.getDtb("UserTn", Where, Field);
        }

        //加载用户组
         DropHeadFlag.DataSource = dt;
         // Fills DropHeadFlag, whose values ShowList later matches against the stored HeadFlag.
         DropHeadFlag.DataBind();
    }

    protected bool YanZhan()
    {
        // Account length is checked only for staff, since members sign in with their email.
        if (IsUser)//如果是员工则验证账户长度
        {
            if (txtUcode.Text.Length < 5)
            {
                clsJavaScript.Show("登录帐号不能少于5个字符!");
                return false;
            }
        }


        // A password is required only when no stored value was loaded: on insert LitUpwd is empty,
        // so one must be typed, while on edit the box may stay blank.
        if (this.txtUpwd.Text == "" && this.LitUpwd.Text == "")
        {
            clsJavaScript.Show("登录密码不能为空!");
            return false;
        }

        if (this.txtMail.Text == "")
        {
            clsJavaScript.Show("邮箱不能为空！");
            return false;
        }
        if (this.txtMobile .Text == "")
        {
            clsJavaScript.Show("手机号不能为空！");
            return false;
        }
      
     
        return true;
    }

    /// <summary>
    ///修改时显示用户资料
    /// </summary>
    protected void ShowList()
    {
        // UserId is integer text or "0", and this method runs only in edit mode.
        string strWhere = " WHERE Uid=" + UserId;
        string strField = "*";

        DataTable dt = mttShopBL.BLUserInfo.getDtb("getDtbTn", strWhere, strField);
        if (dt == null)
            return;

        if (dt.Rows.Count > 0)
        {
            //显示所有信息
            txtUcode.Text = dt.Rows[0]["Ucode"].ToString();

            // The stored password value is kept here so that a blank password box can reuse it on
            // save.
            LitUpwd.Text = dt.Rows[0]["Upwd"].ToString();

            txtMail.Text = dt.Rows[0]["Mail"].ToString(); 

            //下拉列表选中
            for (int i = 0; i < this.DropHeadFlag.Items.Count; i++)
            {
                // Selects the group whose value equals the stored HeadFlag and clears every other
                // item.
                if (this.DropHeadFlag.Items[i].Value == dt.Rows[0]["HeadFlag"].ToString())
                {
                    this.DropHeadFlag.Items[i].Selected = true;
                }
                else
                {
                    this.DropHeadFlag.Items[i].Selected = false;
                }
            }

            txtUpwd2.Text = dt.Rows[0]["Upwd2"].ToString();

            txtNikName.Text = dt.Rows[0]["UserName"].ToString();

            this.txtBirthday.Text = dt.Rows[0]["Birthday"].ToString();

            if (dt.Rows[0]["Sex"].ToString() == "女")
            {
                this.DropSex.Items[1].Selected = true;
            }
            else
            {
                this.DropSex.Items[0].Selected = false;
            }

            // A stored IsDet whose text is "True" selects the second status item.
            if (dt.Rows[0]["IsDet"].ToString() == "True")
            {
                this.DropIsDet.Items[1].Selected = true;

            }
            else
            {
                this.DropIsDet.Items[0].Selected = false;
            }

            this.txtMobile.Text = dt.Rows[0]["Mobile"].ToString();

            this.txtMail.Text = dt.Rows[0]["Mail"].ToString();

        }
        else
        {
            // When no row exists for this id, the form falls back to insert mode.
            clsJavaScript.Show("参数错误，转至新增！");
            Response.Redirect("addUser.aspx");
        }
    }

    protected void BtnArchive_Click(object sender, EventArgs e)
    {
        if (!YanZhan()) return;//验证

        Md_UserInfo iMd = new Md_UserInfo();
   
        //无论添加或修改都先插入基本的信息
        if (IsUser)
        {
            // Ucode is filtered through FilterHTML before it is stored or compared in the
            // duplicate check.
            iMd.Ucode = clsCommon.FilterHTML(txtUcode.Text);
        }
        else //如果是会员则用邮箱作为账号
        {
            iMd.Ucode = clsCommon.FilterHTML(txtMail.Text);
        }

        string time;
        // Birthday is optional, but unparsable text shows a message and returns before anything is
        // written.
        if (this.txtBirthday.Text != "")
        {
            DateTime strToTime = new DateTime();

            try
            {
                strToTime = Convert.ToDateTime(this.txtBirthday.Text);
            }
            catch
            {
                clsJavaScript.Show("日期格式错误"); return;
            }    
        time = clsCommon.strDate(strToTime);   
              
            iMd.Birthday = clsCommon.FilterHTML(time);
        }

        // A new password goes through clsCommon.strMd5, while a blank box reuses the stored value
        // in LitUpwd, so an edit leaves the password unchanged.
        if (this.txtUpwd.Text != "")
        {
            iMd.Upwd = clsCommon.strMd5(this.txtUpwd.Text);
        }
        else
        {
            iMd.Upwd = this.LitUpwd.Text;
        }

        iMd.Upwd2 = clsCommon.FilterHTML(txtUpwd2.Text);

        iMd.Mail = clsCommon.FilterHTML(txtMail.Text);
         

        iMd.HeadFlag = this.DropHeadFlag.SelectedValue;
        iMd.UserName = clsCommon.FilterHTML(txtNikName.Text);

        iMd.Sex = this.DropSex.SelectedValue;

        iMd.Mobile = clsCommon.FilterHTML(txtMobile.Text);

        // Only the value "1" marks IsDet true; every other selection stores false.
        if (this.DropIsDet.SelectedValue == "1")
        {
            iMd.IsDet = true;
        }
        else
        {
            iMd.IsDet = false;
        }

        // IsJifo is set only for new members; staff inserts and all edits leave it unset on the
        // model.
        if (IsInsert && (!IsUser))
        {
            iMd.IsJifo = true;
        }

        //根据有无参数判断插入还是修改
        if (IsInsert)//如果没有参数则插入
        {
            // Any existing row that shares the account, email or mobile blocks the insert, and
            // each value has its quotes doubled by SqlText.
            string strWhere = " WHERE Ucode='" + SqlText(iMd.Ucode) + "' or Mail='" + SqlText(iMd.Mail) + "' or Mobile='" + SqlText(iMd.Mobile) + "'";
            DataTable dt = mttShopBL.BLUserInfo.getDtb("chachongTn", strWhere, "Uid");
            if (dt == null)
                return;
            if (dt.Rows.Count > 0)
            {
                clsJavaScript.Show("登录帐号、邮箱、或者手机号错误！");
                return;
            }
            mttShopBL.BLUserInfo.Insert(iMd);
        }
        else//如果有则为修改
        {
            string strWhere = " WHERE Uid=" + UserId;
            mttShopBL.BLUserInfo.Update(iMd, strWhere);
        }

        string tips = "";
        if (IsUser)
        {
            if (IsInsert)
            {
                // The log names the signed-in user from Session["LoginUserName"] and the nickname
                // as typed.
                tips = this.Session["LoginUserName"].ToString() + "成功的新增 " + this.txtNikName.Text + " 员工信息";
            }
            else
            {
                tips = this.Session["LoginUserName"].ToString() + "成功的修改 " + this.txtNikName.Text + " 员工信息";
            }
        }
        else
        {
            if (IsInsert)
            {
                tips = this.Session["LoginUserName"].ToString() + " 成功的新增 " + this.txtNikName.Text + " 会员信息";
            }
            else
            {
                tips = this.Session["LoginUserName"].ToString() + " 成功的修改 " + this.txtNikName.Text + " 会员信息";
            }
        }
        addLogs(tips, 0);
        // After editing member 15 this builds addUser.aspx?&IsUser=0&UId=15. After an insert
        // UserId is still "0", so the redirect opens a blank insert form.
        string strUrl = "addUser.aspx?";

        if (IsUser)
        {
            strUrl += "&IsUser=1";

        }
        else
        {
            strUrl += "&IsUser=0";
        }

        strUrl += "&UId=" + UserId;

        clsJavaScript.ShowAndRedirect("操作成功!", strUrl);
    }

    /// <summary>
    /// 转义SQL字符串中的单引号
    /// </summary>
    private static string SqlText(string value)
    {
        // Null becomes empty and each single quote is doubled, so a'b becomes a''b inside the
        // quoted literal.
        return (value ?? "").Replace("'", "''");
    }

    protected bool IsInsert
    {
        get
        {
            if (UserId == "0")
                return true;
            return false;
        }
    }
    protected string UserId
    {
        get
        {

            string tempid = Request.QueryString["UId"];
            try
            {
                int iUid = Convert.ToInt32(tempid);
                if (iUid == 0)
                    tempid = "0";
            }
            catch
            {
                tempid = "0";
            }
            // Returns the query text itself when it parses to a nonzero integer, so "15" stays
            // "15"; missing, zero or non-numeric values such as "abc" become "0".
            return tempid;
        }

    }
    /// <summary>
    /// 是否员工
    /// </summary>
    protected bool IsUser
    {
        get
        {
            // Only an exact "0" selects member mode, so a missing IsUser means staff.
            string tempid = Request.QueryString["IsUser"];
            if (tempid == "0")
                return false;
            return true;
        }
    }
}
