/*
 * End-to-end tests of the user form. Each one signs in as the default admin, posts the form
 * through Browser, then checks the page's alert and the database rows through Db. They cover
 * adding staff, with the password stored as an uppercase MD5 hash and a log row written; refusing
 * wrong input; keeping the password when it is left blank on edit; and members whose mail serves
 * as their login.
 */
using System.Threading.Tasks;
using Xunit;

public class AddUserTests
{
    /// <summary>
    /// Signs in first, so the form opens under an admin session.
    /// </summary>
    static async Task<Browser> Form(string url)
    {
        Browser browser = await Browser.SignIn();
        await browser.Get(url);
        return browser;
    }

    [Fact]
    public async Task AddStaffStoresMd5PasswordAndLogs()
    {
        // A random suffix keeps each run's rows apart from earlier ones.
        string name = Db.Unique("a");
        Browser browser = await Form("user/addUser.aspx");
        await browser.Post("BtnArchive", ("txtUcode", name), ("txtUpwd", "pass1"), ("txtMail", name + "@x"), ("txtMobile", name),
            ("txtNikName", name), ("txtBirthday", "1990-5-6"), ("DropHeadFlag", "A02"));
        // Browser.Alert builds the same quoted alert text that clsJavaScript.Show emits for a
        // message without quotes.
        Assert.Contains(Browser.Alert("操作成功!"), browser.Html);
        // The birthday is posted as "1990-5-6" and checked as '1990-05-06', so the stored date is
        // zero-padded.
        Assert.Equal(1L, Db.Scalar("SELECT count(*) FROM UserInfo WHERE Ucode='" + name + "' AND Upwd=UPPER(MD5('pass1')) AND HeadFlag='A02' AND Birthday='1990-05-06'"));
        Assert.Equal(1L, Db.Scalar("SELECT count(*) FROM System_Log WHERE LogContent='管理员成功的新增 " + name + " 员工信息'"));
        await browser.Get("user/UserList.aspx");
        Assert.Contains("<td>" + name + "</td>", browser.Html);

        // The new staff member logs in, but the user list needs a right the account lacks, so the
        // redirects end on the login page with Err=2.
        Browser staff = await Browser.SignIn(name, "pass1");
        Assert.EndsWith("/admin/FrameMain.aspx?Err=2", staff.Url.AbsoluteUri);
    }

    [Theory]
    [InlineData("abcd", "p", "new@x", "139", "登录帐号不能少于5个字符!")]
    [InlineData("abcde", "", "new@x", "139", "登录密码不能为空!")]
    [InlineData("abcde", "p", "", "139", "邮箱不能为空！")]
    [InlineData("abcde", "p", "new@x", "", "手机号不能为空！")]
    [InlineData("admin", "p", "new@x", "139", "登录帐号、邮箱、或者手机号错误！")]
    [InlineData("abcde", "p", "admin@localhost", "139", "登录帐号、邮箱、或者手机号错误！")]
    [InlineData("abcde", "p", "new@x", "13800000000", "登录帐号、邮箱、或者手机号错误！")]
    public async Task AddStaffRefusesWrongInput(string ucode, string upwd, string mail, string mobile, string message)
    {
        Browser browser = await Form("user/addUser.aspx");
        await browser.Post("BtnArchive", ("txtUcode", ucode), ("txtUpwd", upwd), ("txtMail", mail), ("txtMobile", mobile));
        Assert.Contains(Browser.Alert(message), browser.Html);
        // Whichever row failed, neither the mail new@x nor the mobile 139 may have reached the
        // table.
        Assert.Equal(0L, Db.Scalar("SELECT count(*) FROM UserInfo WHERE Mail='new@x' OR Mobile='139'"));
    }

    [Fact]
    public async Task EditStaffWithBlankPasswordKeepsIt()
    {
        string name = Db.Unique("e");
        int uid = Db.AddUser(name, "A02", 0, "old");
        // Passing UId opens the form to edit that user, prefilled, as the mail value check shows.
        Browser browser = await Form("user/addUser.aspx?UId=" + uid);
        Assert.Contains("value=\"" + name + "@mail\"", browser.Html);
        // Only the nickname changes, and the password box posts empty.
        await browser.Post("BtnArchive", ("txtNikName", "新名" + name));
        Assert.Contains(Browser.Alert("操作成功!"), browser.Html);
        Assert.Equal(1L, Db.Scalar("SELECT count(*) FROM UserInfo WHERE Uid=" + uid + " AND UserName='新名" + name + "' AND Upwd=UPPER(MD5('old'))"));
    }

    [Fact]
    public async Task AddAndEditMemberUsesTheMailAsLogin()
    {
        string name = Db.Unique("u");
        Browser browser = await Form("user/addUser.aspx?IsUser=0");
        // The member form has no account field.
        Assert.DoesNotContain("txtUcode", browser.Html);
        await browser.Post("BtnArchive", ("txtUpwd", "pw"), ("txtMail", name + "@x"), ("txtMobile", name), ("txtNikName", name), ("DropHeadFlag", "02"));
        Assert.Contains(Browser.Alert("操作成功!"), browser.Html);
        // A member row has IsJifo=1 and the mail as its Ucode.
        object uid = Db.Scalar("SELECT Uid FROM UserInfo WHERE Ucode='" + name + "@x' AND IsJifo=1 AND HeadFlag='02'");
        Assert.NotNull(uid);

        await browser.Get("user/addUser.aspx?IsUser=0&UId=" + uid);
        // Changing the mail also changes Ucode, while the password hash stays the same.
        await browser.Post("BtnArchive", ("txtMail", name + "@y"));
        Assert.Equal(1L, Db.Scalar("SELECT count(*) FROM UserInfo WHERE Uid=" + uid + " AND Ucode='" + name + "@y' AND Upwd=UPPER(MD5('pw'))"));
    }
}
