/*
 * Tests of adding top-ups and points and of listing them. Both pages of each pair run the same
 * steps: they add twice, change the stored balance between opening the form and posting it, then
 * check the balance, the record rows, the log row and the list's date filter.
 */
using System;
using System.Threading.Tasks;
using Xunit;

// Top-ups (AddPrepaid, PrepaidList) and points (AddPoints, PointsList) work alike;
// a change made while the form is open is kept
public class PrepaidTests
{
    [Theory]
    [InlineData("AddPrepaid", "PrepaidList", "Money", "Prepaid", "充值")]
    [InlineData("AddPoints", "PointsList", "Points", "Integral", "增加积分")]
    public async Task AddWritesTheBalanceARecordAndALog(string page, string list, string field, string table, string log)
    {
        string name = Db.Unique("t");
        int uid = Db.AddUser(name);
        Browser browser = await Browser.SignIn();
        await browser.Get("user/" + page + ".aspx?Uid=" + uid);
        await browser.Post("BtnArchive", ("Money", "12.5"), ("txtbeizhu", "备注" + name));
        Assert.Contains(Browser.Alert("操作成功"), browser.Html);
        await browser.Get("user/" + page + ".aspx?Uid=" + uid);
        // The balance is raised by 100 while the form is open. The expected 12.5 + 100 + 10 =
        // 122.5 shows that the post adds to the stored value, not to a value read when the form
        // opened.
        Db.Scalar("UPDATE UserInfo SET " + field + "=" + field + "+100 WHERE Uid=" + uid);
        await browser.Post("BtnArchive", ("Money", "10"), ("txtbeizhu", "备注" + name));
        Assert.Equal(122.5m, Db.Scalar("SELECT " + field + " FROM UserInfo WHERE Uid=" + uid));
        // Each post writes one record carrying the user's name and the note.
        Assert.Equal(2L, Db.Scalar("SELECT count(*) FROM " + table + " WHERE UserId=" + uid + " AND UserName='" + name + "' AND beizhu='备注" + name + "'"));
        // The log line names the user, the id and the amount of the second post, 10.
        Assert.Equal(1L, Db.Scalar("SELECT count(*) FROM System_Log WHERE LogContent='给 " + name + " [会员Id号：" + uid + "] " + log + "：10 成功！'"));

        await browser.Get("user/" + list + ".aspx?Uid=" + uid);
        // The amount is shown with two decimals.
        Assert.Contains("<td>12.50</td><td>备注" + name + "</td>", browser.Html);
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        await browser.Post("btnSearch", ("Time1", today), ("Time2", today));
        Assert.Contains("备注" + name, browser.Html);
        // A range that does not cover today hides the record.
        await browser.Post("btnSearch", ("Time1", "2020-01-01"), ("Time2", "2020-12-31"));
        Assert.DoesNotContain("备注" + name, browser.Html);
    }

    [Theory]
    [InlineData("AddPrepaid", "", "note", "金额不能为空")]
    [InlineData("AddPrepaid", "abc", "note", "Input string was not in a correct format.")]
    [InlineData("AddPrepaid", "5", "", "备注不能为空")]
    [InlineData("AddPoints", "", "note", "分值不能为空")]
    [InlineData("AddPoints", "abc", "note", "Input string was not in a correct format.")]
    public async Task AddRefusesWrongInput(string page, string money, string note, string message)
    {
        int uid = Db.AddUser(Db.Unique("w"));
        Browser browser = await Browser.SignIn();
        await browser.Get("user/" + page + ".aspx?Uid=" + uid);
        await browser.Post("BtnArchive", ("Money", money), ("txtbeizhu", note));
        Assert.Contains(Browser.Alert(message), browser.Html);
        // No refused input may change the balance or the points.
        Assert.Equal(0m, Db.Scalar("SELECT Money + Points FROM UserInfo WHERE Uid=" + uid));
    }

    [Theory]
    [InlineData("AddPrepaid.aspx")]
    [InlineData("PrepaidList.aspx?Uid=x")]
    [InlineData("AddPoints.aspx")]
    [InlineData("PointsList.aspx")]
    public async Task MissingUidIsAWrongParameter(string url)
    {
        Browser browser = await Browser.SignIn();
        await browser.Get("user/" + url);
        // A missing or non-numeric Uid gives the alert and a redirect to the member list.
        Assert.Contains("alert('参数错误!');location.href='UserList.aspx?isUser=0';", browser.Html);
    }
}
