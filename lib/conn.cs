/*
 * Base page for the back-office pages. It checks the logged-in user's page rights against the
 * UserRight table, reads appSettings, writes operation log rows and reads single fields of a user.
 * It relies on the session keys LoginUid and LoginUserName that the login sets.
 */
using System;
using System.Configuration;
using System.Data;
using mttShopBL;

/// <summary>
/// 后台页面基类：权限、配置、日志
/// </summary>
public class conn : System.Web.UI.Page
{
    /// <summary>
    /// 当前登录用户是否有该页面的权限
    /// </summary>
    public bool UserRight(string strUrl)
    {
        // Without a login id there is no right, and no query is run.
        if (Session["LoginUid"] == null)
        {
            return false;
        }
        // Both sides are lowercased, so the URL match ignores case. Quotes in the URL are doubled.
        string strWhere = " WHERE UserId=" + Convert.ToInt32(Session["LoginUid"]) + " and lower(RightUrl)='" + strUrl.ToLower().Replace("'", "''") + "'";
        // Any matching row grants the right.
        return SqlHelper.getDtb("SELECT RightUrl FROM UserRight" + strWhere).Rows.Count > 0;
    }

    /// <summary>
    /// 读取web.config中appSettings的值
    /// </summary>
    public string VarValue(string strName)
    {
        // Returns null when the key is absent.
        return ConfigurationManager.AppSettings[strName];
    }

    /// <summary>
    /// 写入当前登录用户的操作日志
    /// </summary>
    public void addLogs(string strContent, int intType)
    {
        Md_System_Log model = new Md_System_Log();
        model.LogFileName = Request.Path;
        model.LogContent = strContent;
        model.Logtype = intType;
        // Convert.ToInt32 turns a null session value into 0 and Convert.ToString turns it into an
        // empty string, so a log written without a login has UserId 0 and an empty UserName.
        model.UserId = Convert.ToInt32(Session["LoginUid"]);
        model.UserName = Convert.ToString(Session["LoginUserName"]);
        BLSystem_Log.Insert(model);
    }

    /// <summary>
    /// 取用户的某个字段值
    /// </summary>
    public string getUserField(string strUid, string strField)
    {
        // strUid goes through Convert.ToInt32, so non-numeric text throws FormatException. The
        // result is the first column of the first row, or "" when no user matches.
        DataTable dt = BLUserInfo.getDtb("UserFieldTn", " WHERE Uid=" + Convert.ToInt32(strUid), strField);
        return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "";
    }
}
