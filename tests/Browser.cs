/*
 * Test helpers that drive the running site over HTTP and query its database. Browser keeps one
 * HttpClient with a cookie container, so the session survives between calls. Each Get or Post
 * stores the returned Html and the final Url, and Post rebuilds its form from that Html, so every
 * Post must follow a Get or Post. Db runs one statement per call on a connection of its own.
 * Parallel test runs are turned off for the assembly, so tests never hit the shared site, admin
 * account and tables at the same time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MySqlConnector;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Uses the running site as a browser does: keeps the session cookie, gets a page and posts its form back.
public class Browser
{
    /// <summary>
    /// The handler follows redirects by default, so Url ends up where the redirect chain stops.
    /// </summary>
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
    {
        // Relative paths such as "user/UserList.aspx" resolve under the admin folder.
        BaseAddress = new Uri("http://127.0.0.1:8080/admin/"),
        Timeout = TimeSpan.FromMinutes(3)
    };
    public string Html;
    public Uri Url;

    public static async Task<Browser> SignIn(string ucode = "admin", string upwd = "admin888")
    {
        Browser browser = new Browser();
        // Gets the login page first, so Post has its form, hidden fields included.
        await browser.Get("FrameMain.aspx");
        await browser.Post("BtnLogin", ("txtUcode", ucode), ("txtUpwd", upwd));
        return browser;
    }

    public async Task<string> Get(string url)
    {
        return await Read(await client.GetAsync(url));
    }

    // Posts the form with its fields as shown, changed where a name ends with "$" + a given key (or is that key);
    // clicks the submit button whose name ends with "$" + button, or raises __doPostBack for a button holding "$".
    public async Task<string> Post(string button, params (string Key, string Value)[] changes)
    {
        List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        // Every input tag on the page is a candidate field. Attributes are found only in the
        // double-quoted form.
        foreach (Match m in Regex.Matches(Html, "<input [^>]*>"))
        {
            string type = Attr(m.Value, "type"), name = Attr(m.Value, "name");
            // A button name holding "$" is a link target, so it is sent as __EVENTTARGET.
            // Otherwise __EVENTTARGET is posted with its value from the page.
            if (name == "__EVENTTARGET" && button.Contains('$'))
            {
                fields.Add(new(name, button));
            }
            else if (type == "submit" ? name.EndsWith("$" + button) : type != "checkbox" && type != "radio" || m.Value.Contains("checked"))
            {
                // A checked checkbox with no value posts "on".
                fields.Add(new(name, Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : "")));
            }
        }
        foreach (Match m in Regex.Matches(Html, "<select name=\"([^\"]*)\".*?</select>", RegexOptions.Singleline))
        {
            // Uses the selected option, else the first one, so an unchanged list posts its first
            // item.
            Match option = Regex.Match(m.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            option = option.Success ? option : Regex.Match(m.Value, "<option value=\"([^\"]*)\"");
            fields.Add(new(m.Groups[1].Value, WebUtility.HtmlDecode(option.Groups[1].Value)));
        }
        foreach ((string key, string value) in changes)
        {
            // A change replaces the first field whose name equals the key or ends with "$" plus
            // the key, so "txtMail" matches "ctl00$Main$txtMail". An unmatched key is appended,
            // which is how an unchecked checkbox gets posted.
            int i = fields.FindIndex(f => f.Key == key || f.Key.EndsWith("$" + key));
            if (i < 0)
            {
                fields.Add(new(key, value));
            }
            else
            {
                fields[i] = new(fields[i].Key, value);
            }
        }
        // The form's action is HTML-decoded and resolved against the current Url.
        Uri action = new Uri(Url, WebUtility.HtmlDecode(Regex.Match(Html, "<form [^>]*action=\"([^\"]*)\"").Groups[1].Value));
        return await Read(await client.PostAsync(action, new FormUrlEncodedContent(fields)));
    }

    async Task<string> Read(HttpResponseMessage response)
    {
        Html = await response.Content.ReadAsStringAsync();
        // After redirects, the request message holds the final address.
        Url = response.RequestMessage.RequestUri;
        // A non-success status fails the test, with the page as the message.
        Xunit.Assert.True(response.IsSuccessStatusCode, Html);
        return Html;
    }

    static string Attr(string tag, string name)
    {
        // The leading space keeps, for example, " data-name=" from matching "name". Returns null
        // when the attribute is absent, which Post relies on.
        Match m = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    // The grid row holding the text
    public string Row(string text)
    {
        // Returns the first grid row that contains the text. First throws
        // InvalidOperationException when no row does.
        return Regex.Matches(Html, "<tr>.*?</tr>", RegexOptions.Singleline).First(m => m.Value.Contains(text)).Value;
    }

    public string Check(string text)
    {
        // Returns the full name of the row's ChkSelect checkbox, for use as a key in Post.
        return Regex.Match(Row(text), "name=\"([^\"]*ChkSelect)\"").Groups[1].Value;
    }

    // The __doPostBack target of the link showing the text, within the html given
    public static string Link(string html, string text)
    {
        // Matches the postback call with quotes encoded as &#39;. Returns "" when no link shows
        // the text.
        return Regex.Match(html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\">" + text + "<").Groups[1].Value;
    }

    public static string Alert(string message)
    {
        // The message is inserted as it is, without escaping.
        return "alert('" + message + "')";
    }
}

public static class Db
{
    /// <summary>
    /// Returns the first column of the first row, or null when there are no rows. MySQL counts come
    /// back as long, hence the 1L in the tests.
    /// </summary>
    public static object Scalar(string sql)
    {
        using MySqlConnection con = new MySqlConnection("Server=127.0.0.1;Database=mttshop;User ID=mttshop;Password=mttshop");
        con.Open();
        return new MySqlCommand(sql, con).ExecuteScalar();
    }

    // Adds a user straight to the table and returns its Uid
    public static int AddUser(string name, string headFlag = "01", int isDet = 0, string upwd = "")
    {
        // Runs the INSERT and SELECT LAST_INSERT_ID() in one command. The INSERT returns no rows,
        // so ExecuteScalar yields the new id. The default upwd stores the hash of an empty string,
        // and isDet 1 makes the user locked.
        return Convert.ToInt32(Scalar("INSERT INTO UserInfo (Ucode, Mail, Mobile, UserName, HeadFlag, IsDet, Upwd) VALUES ('" + name + "', '"
            + name + "@mail', '" + name + "', '" + name + "', '" + headFlag + "', " + isDet + ", UPPER(MD5('" + upwd + "'))); SELECT LAST_INSERT_ID();"));
    }

    public static string Unique(string prefix)
    {
        // Appends the first 8 hex digits of a new GUID, so the prefix "a" gives a 9-character
        // name.
        return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
    }
}
