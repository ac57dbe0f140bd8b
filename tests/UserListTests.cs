/*
 * Tests of the user list. They cover the staff and member views, filtering by keyword, group and
 * status, checking all or inverting, locking, unlocking and deleting checked members, buttons that
 * need a selected row, and paging. Each test posts the form through Browser, so the filter values
 * from the previous page carry into the next post.
 */
using System.Threading.Tasks;
using Xunit;

public class UserListTests
{
    [Fact]
    public async Task StaffListShowsStaffOnly()
    {
        string member = Db.Unique("m");
        Db.AddUser(member);
        Browser browser = await Browser.SignIn();
        // After login the list is the staff list, which has no points column.
        Assert.Contains("<td>admin</td>", browser.Html);
        Assert.DoesNotContain(member, browser.Html);
        Assert.DoesNotContain("积分</td>", browser.Html);
    }

    [Fact]
    public async Task MemberListFiltersByGroupStatusAndKeyword()
    {
        string key = Db.Unique("f");
        // Three members share the key. Only the third is locked.
        Db.AddUser(key + "a", "01");
        Db.AddUser(key + "b", "02");
        Db.AddUser(key + "c", "02", 1);
        Browser browser = await Browser.SignIn();
        await browser.Get("user/UserList.aspx?IsUser=0");
        Assert.Contains("会员列表", browser.Html);
        Assert.Contains("<td>积分</td>", browser.Html);
        Assert.DoesNotContain("<td>admin</td>", browser.Html);

        // The status radio posts its checked default, which hides the locked member.
        await browser.Post("btnSearch", ("txtSeach", key));
        Assert.Contains(key + "a", browser.Html);
        Assert.Contains(key + "b", browser.Html);
        Assert.DoesNotContain(key + "c", browser.Html);

        // The keyword from the previous page is still in the form, so the filters combine.
        await browser.Post("btnSearch", ("DropHeadFlag", "02"));
        Assert.DoesNotContain(key + "a", browser.Html);
        Assert.Contains(key + "b", browser.Html);

        // With the group still 02 and the status set to locked, only the locked member remains.
        await browser.Post("btnSearch", ("RadioIsDet", "1"));
        Assert.DoesNotContain(key + "b", browser.Html);
        Assert.Contains(key + "c", browser.Html);
        Assert.Contains("<td>锁定</td>", browser.Html);
    }

    [Fact]
    public async Task SelectAllThenInvert()
    {
        Browser browser = await Browser.SignIn();
        // Posts the button without changing any field.
        await browser.Post("btnAll");
        Assert.Matches("type=\"checkbox\"[^>]*checked", browser.Html);
        await browser.Post("btnInverse");
        Assert.DoesNotMatch("type=\"checkbox\"[^>]*checked", browser.Html);
    }

    [Fact]
    public async Task LockAndUnlockTheCheckedMembers()
    {
        string name = Db.Unique("l");
        int uid = Db.AddUser(name);
        Browser browser = await Browser.SignIn();
        await browser.Get("user/UserList.aspx?IsUser=0");
        // With no box checked, the page alerts and nothing is locked.
        await browser.Post("btnLock");
        Assert.Contains(Browser.Alert("请选择需要操作的项！"), browser.Html);

        // After locking, the row leaves the list, which shows unlocked members by default.
        await browser.Post("btnLock", (browser.Check(name), "on"));
        Assert.Equal(true, Db.Scalar("SELECT IsDet FROM UserInfo WHERE Uid=" + uid));
        Assert.DoesNotContain(name, browser.Html);

        await browser.Post("btnSearch", ("RadioIsDet", "1"));
        // Switching the status filter to locked brings the row back so it can be unlocked.
        await browser.Post("btnUnLock", (browser.Check(name), "on"));
        Assert.Equal(false, Db.Scalar("SELECT IsDet FROM UserInfo WHERE Uid=" + uid));
    }

    [Fact]
    public async Task DeleteTheCheckedMembersWithALogEach()
    {
        string name = Db.Unique("d");
        Db.AddUser(name + "a");
        Db.AddUser(name + "b");
        Browser browser = await Browser.SignIn();
        await browser.Get("user/UserList.aspx?IsUser=0");
        // Checks two boxes in one post, and each deletion writes its own log row.
        await browser.Post("BtnDelete", (browser.Check(name + "a"), "on"), (browser.Check(name + "b"), "on"));
        Assert.DoesNotContain(name, browser.Html);
        Assert.Equal(0L, Db.Scalar("SELECT count(*) FROM UserInfo WHERE UserName LIKE '" + name + "%'"));
        // The _ in LIKE matches the one-character suffix, a or b.
        Assert.Equal(2L, Db.Scalar("SELECT count(*) FROM System_Log WHERE LogContent LIKE '管理员成功删除 " + name + "_ 会员'"));
    }

    [Fact]
    public async Task ButtonsGoOnWithTheSelectedRow()
    {
        string name = Db.Unique("s");
        int uid = Db.AddUser(name);
        Browser browser = await Browser.SignIn();
        string[,] cases =
        {
            { "BtnEdit", "user/addUser.aspx?isUser=0&Uid=" },
            { "BtnZc", "user/AddPrepaid.aspx?Uid=" },
            { "BtnZcJl", "user/PrepaidList.aspx?Uid=" },
            { "BtnInt", "user/AddPoints.aspx?Uid=" },
            { "BtnIntJl", "user/PointsList.aspx?Uid=" },
        };
        for (int i = 0; i < cases.GetLength(0); i++)
        {
            await browser.Get("user/UserList.aspx?IsUser=0");
            // Without a selected row, every button alerts.
            await browser.Post(cases[i, 0]);
            Assert.Contains(Browser.Alert("请选择需要操作的项！"), browser.Html);
            // Posts the select link of the member's row, then retries the button.
            await browser.Post(Browser.Link(browser.Row(name), "选择"));
            await browser.Post(cases[i, 0]);
            // Each target page gets the selected member's uid at the end of its query string.
            Assert.EndsWith(cases[i, 1] + uid, browser.Url.AbsoluteUri);
        }
        await browser.Get("user/UserList.aspx?IsUser=0");
        await browser.Post("BtnInsert");
        // The insert button needs no selection.
        Assert.EndsWith("user/addUser.aspx?IsUser=0", browser.Url.AbsoluteUri);
    }

    [Fact]
    public async Task PagerGoesToTheNextPage()
    {
        string name = Db.Unique("p");
        // Adds 11 members with suffixes 00 to 10.
        for (int i = 0; i < 11; i++)
        {
            Db.AddUser(name + i.ToString("00"));
        }
        Browser browser = await Browser.SignIn();
        await browser.Get("user/UserList.aspx?IsUser=0");
        await browser.Post("btnSearch", ("txtSeach", name));
        // Eleven records fill two pages, and 01 shows on the first.
        Assert.Contains("共 11 条记录 第 1/2 页", browser.Html);
        Assert.Contains(name + "01", browser.Html);
        await browser.Post(Browser.Link(browser.Html, "下一页"));
        Assert.Contains("共 11 条记录 第 2/2 页", browser.Html);
        Assert.Contains(name + "00", browser.Html);
        // The second page holds only the first-added member, 00.
        Assert.DoesNotContain(name + "01", browser.Html);
    }
}
