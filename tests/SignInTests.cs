/*
 * Tests of logging in and of page rights. They check where each redirect ends and what message the
 * page shows.
 */
using System.Threading.Tasks;
using Xunit;

public class SignInTests
{
    [Fact]
    public async Task AdminSignsInAndGoesToTheStaffList()
    {
        Browser browser = await Browser.SignIn();
        // A good login lands on the staff list.
        Assert.EndsWith("/admin/user/UserList.aspx", browser.Url.AbsoluteUri);
        Assert.Contains("员工列表", browser.Html);
    }

    [Fact]
    public async Task WrongPasswordAndLockedAccountAreRefused()
    {
        string name = Db.Unique("lock");
        Db.AddUser(name, "A02", 1, "secret");
        // A wrong password and a locked account both stay on the login page with the same alert.
        foreach (Browser browser in new[] { await Browser.SignIn("admin", "wrong"), await Browser.SignIn(name, "secret") })
        {
            Assert.EndsWith("/admin/FrameMain.aspx", browser.Url.AbsoluteUri);
            Assert.Contains(Browser.Alert("帐号或密码错误，或帐号已锁定！"), browser.Html);
        }
    }

    [Fact]
    public async Task PageWithoutSessionOrRightGoesToTheRightsMessage()
    {
        string name = Db.Unique("staff");
        Db.AddUser(name, "A02", 0, "secret");
        // A fresh Browser with no session and a signed-in staff member with no right both end on
        // the login page with Err=2.
        foreach (Browser browser in new[] { new Browser(), await Browser.SignIn(name, "secret") })
        {
            await browser.Get("user/UserList.aspx?IsUser=0");
            Assert.EndsWith("/admin/FrameMain.aspx?Err=2", browser.Url.AbsoluteUri);
            Assert.Contains("您没有访问该页面的权限！", browser.Html);
        }
    }

    [Fact]
    public async Task RightsPageOpensBehindItsCheck()
    {
        Browser browser = await Browser.SignIn();
        // The admin holds the right for the rights page.
        await browser.Get("user/UserRight.aspx");
        Assert.Contains("用户权限", browser.Html);
    }
}
