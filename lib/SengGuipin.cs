/*
 * Helpers shared by the admin pages: strings kept in the session of the current request, list
 * controls filled with fixed status and sex choices, alert, redirect and confirm scripts for the
 * current page, and small utilities for counting, stripping tags, dates and hashing. clsCookie and
 * clsJavaScript work through HttpContext.Current, so they need a request in progress, and
 * clsJavaScript also needs that request to be handled by a Page.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using mttShopBL;

namespace SengGuipin
{
    /// <summary>
    /// 在会话中保存页面间传递的值
    /// </summary>
    public class clsCookie
    {
        public HttpSessionState CkeSession
        {
            // Returns the session of the request in progress. Outside a request
            // HttpContext.Current is null, so reading this throws.
            get { return HttpContext.Current.Session; }
        }

        public void AddCkeSession(string strName, string strValue)
        {
            // Overwrites any earlier value stored under the same name.
            CkeSession[strName] = strValue;
        }
    }

    /// <summary>
    /// 状态、性别等选择列表
    /// </summary>
    public class clsDropList
    {
        /// <summary>
        /// Clears the list first, so binding twice does not duplicate items. Each item's value is
        /// its position, so the third text gets the value "2".
        /// </summary>
        static void Bind(ListControl list, params string[] arrText)
        {
            list.Items.Clear();
            for (int i = 0; i < arrText.Length; i++)
            {
                list.Items.Add(new ListItem(arrText[i], i.ToString()));
            }
        }

        /// <summary>
        /// The radio variants add a third item with value "2" after the two status items. The drop
        /// variants stop at values "0" and "1".
        /// </summary>
        public static void RadioYgStacts(ListControl list)
        {
            Bind(list, "在职", "离职", "全部");
        }

        public static void RadioUserStacts(ListControl list)
        {
            Bind(list, "正常", "锁定", "全部");
        }

        public static void DropYgStacts(ListControl list)
        {
            Bind(list, "在职", "离职");
        }

        public static void DropUserStacts(ListControl list)
        {
            Bind(list, "正常", "锁定");
        }

        public static void DropSex(ListControl list)
        {
            // Unlike Bind, these items use their text as their value, not an index.
            list.Items.Clear();
            list.Items.Add("男");
            list.Items.Add("女");
        }
    }

    /// <summary>
    /// 向当前页面输出提示脚本
    /// </summary>
    public class clsJavaScript
    {
        static void Script(string strScript)
        {
            // The cast throws unless the current handler is a Page.
            Page page = (Page)HttpContext.Current.Handler;
            // The script text is also its key, so the same script registered twice in one request
            // is emitted once. The true flag wraps it in script tags.
            page.ClientScript.RegisterStartupScript(typeof(clsJavaScript), strScript, strScript, true);
        }

        static string Text(string strMsg)
        {
            // Wraps the text in single quotes and escapes each embedded single quote with a
            // backslash, so it's becomes 'it\'s'.
            return "'" + strMsg.Replace("'", "\\'") + "'";
        }

        public static void Show(string strMsg)
        {
            Script("alert(" + Text(strMsg) + ");");
        }

        public static void ShowAndRedirect(string strMsg, string strUrl)
        {
            // The alert blocks the page, so navigation to strUrl starts only after the user
            // dismisses it.
            Script("alert(" + Text(strMsg) + ");location.href=" + Text(strUrl) + ";");
        }

        public static void ShowConfirm(WebControl button, string strMsg)
        {
            // Returning the confirm result cancels the click when the user declines.
            button.Attributes["onclick"] = "return confirm(" + Text(strMsg) + ");";
        }
    }

    public class clsCommon
    {
        /// <summary>
        /// 统计记录数，strTn为查询名
        /// </summary>
        public static int CountTable(string strTn, string strTable, string strWhere, string strField)
        {
            // strTn is not used. strWhere is appended right after the table name, so it must start
            // with a space, as in " WHERE IsDet=0". The count is read from row 0, column 0.
            return Convert.ToInt32(SqlHelper.getDtb("SELECT count(" + strField + ") FROM " + strTable + strWhere).Rows[0][0]);
        }

        /// <summary>
        /// 去掉HTML标记
        /// </summary>
        public static string FilterHTML(string strHtml)
        {
            // Removes everything from each < to the next >, then trims. A < with no closing > is
            // left in place.
            return Regex.Replace(strHtml, "<[^>]*>", "").Trim();
        }

        public static string FilterHTML(string strHtml, int intLength)
        {
            string strText = FilterHTML(strHtml);
            // Cuts the stripped text to at most intLength characters, so 20 characters with
            // intLength 5 keep the first 5.
            return strText.Length > intLength ? strText.Substring(0, intLength) : strText;
        }

        public static string strDate(DateTime dtTime)
        {
            // Month and day are zero-padded to two digits.
            return dtTime.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// MD5加密，32位大写
        /// </summary>
        public static string strMd5(string strText)
        {
            byte[] arrHash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strText));
            // BitConverter writes uppercase hex pairs joined by dashes. Removing the dashes leaves
            // 32 uppercase hex characters, the same form as UPPER(MD5(...)) in SQL.
            return BitConverter.ToString(arrHash).Replace("-", "");
        }
    }
}
