/*
 * Checks the helpers that work on the current request inside a SiteHost request. These are
 * Log.error writing the site's daily log file, MyCache's encrypted cookies and session values,
 * dbclass.isgetvipgirlid reading the session, and Myfuncation's alert scripts reaching the
 * response captured in SiteHost.Output. Each test creates its own site, so the log and the session
 * start empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Xunit;

namespace QCHAT_Code.Tests
{
    /// <summary>
    /// What lives on the page's request: the error log, cookies, session and page alerts.
    /// </summary>
    public class RequestTests
    {
        [Fact]
        public void ErrorLogWritesLinesWithASeparatorBetweenThem()
        {
            SiteHost site = SiteHost.Create();
            site.Run(() => { Log.error("节点", "第一条"); return null; });
            site.Run(() => { Log.error("节点", "second"); return null; });
            // Two entries give three lines: each entry is "[time][node]：text", and the dashed
            // separator line stands between them.
            string[] lines = site.Log.TrimEnd().Split('\n');
            Assert.Equal(3, lines.Length);
            Assert.Matches(@"^\[.+\]\[节点\]：第一条$", lines[0].TrimEnd('\r'));
            Assert.Equal("------------------------------------", lines[1].TrimEnd('\r'));
            Assert.Matches(@"^\[.+\]\[节点\]：second$", lines[2].TrimEnd('\r'));
        }

        [Fact]
        public void CookieIsSavedEncryptedAndReadBackAsPlainText()
        {
            SiteHost site = SiteHost.Create();
            string[] r = (string[])site.Run(() =>
            {
                MyCache cache = new MyCache();
                // Saving the same name twice leaves one response cookie. The second save, with 2,
                // sets an expiry more than a day ahead.
                cache.SaveCookie("user", "张三 a=1", 0);
                cache.SaveCookie("user", "张三 a=1", 2);
                HttpCookie sent = HttpContext.Current.Response.Cookies["user"];
                // GetCookie is checked against the request cookies, so the sent uppercase-hex
                // value is copied there. GetCookie decrypts it back to the text, and a missing
                // name gives null.
                HttpContext.Current.Request.Cookies.Add(new HttpCookie("user", sent.Value));
                return new string[] { sent.Value, HttpContext.Current.Response.Cookies.Count.ToString(),
                    (sent.Expires > DateTime.Now.AddDays(1)).ToString(), cache.GetCookie("user"), cache.GetCookie("none") ?? "null" };
            });
            Assert.Matches("^[0-9A-F]+$", r[0]);
            Assert.Equal(new string[] { "1", "True", "张三 a=1", "null" }, new string[] { r[1], r[2], r[3], r[4] });
        }

        [Fact]
        public void ClearCookieSendsAnExpiredCookie()
        {
            SiteHost site = SiteHost.Create();
            object expired = site.Run(() =>
            {
                new MyCache().ClearCookie("user");
                // ClearCookie sends the cookie with an expiry more than a year in the past, which
                // makes the browser drop it.
                return HttpContext.Current.Response.Cookies["user"].Expires < DateTime.Now.AddYears(-1);
            });
            Assert.Equal(true, expired);
        }

        [Fact]
        public void SessionKeepsValuesAndTimeouts()
        {
            SiteHost site = SiteHost.Create();
            string[] r = (string[])site.Run(() =>
            {
                MyCache cache = new MyCache();
                cache.AddSession("name", "李四");
                string timeout = HttpContext.Current.Session.Timeout.ToString();
                cache.AddSession("age", "30", 5);
                string both = cache.GetSession("name") + "," + cache.GetSession("age") + "," + HttpContext.Current.Session.Timeout;
                cache.DelSession("name");
                return new string[] { timeout, both, cache.GetSession("name") ?? "null", cache.GetSession("none") ?? "null" };
            });
            // AddSession without minutes changes the timeout from the 20 set in SiteHost.Begin to
            // 23, and with 5 it changes it to 5. After DelSession, the name reads as null.
            Assert.Equal(new string[] { "23", "李四,30,5", "null", "null" }, r);
        }

        [Fact]
        public void VipGirlIdComesFromTheSessionOnlyForVipCodes()
        {
            SiteHost site = SiteHost.Create();
            string[] r = (string[])site.Run(() =>
            {
                string before = dbclass.isgetvipgirlid("2000");
                new MyCache().AddSession("isvipgirl", "g88");
                return new string[] { before, dbclass.isgetvipgirlid("1000"), dbclass.isgetvipgirlid("2000"),
                    dbclass.isgetvipgirlid("2001"), dbclass.isgetvipgirlid("2002"), dbclass.isgetvipgirlid("3000") };
            });
            // Before the session holds isvipgirl, code 2000 gives empty. Afterwards codes 2000 to
            // 2002 return the session value, while 1000 and 3000 stay empty.
            Assert.Equal(new string[] { "", "", "g88", "g88", "g88", "" }, r);
        }

        [Fact]
        public void AlertReachesThePageOutput()
        {
            SiteHost site = SiteHost.Create();
            object output = site.Run(() =>
            {
                Page page = new Page();
                // The alert is registered on the page as a script, and such scripts render inside
                // a server form. So a form is added at Init, before Load runs.
                page.Init += delegate { page.Controls.Add(new HtmlForm()); };
                page.Load += delegate { Myfuncation.Alert(page, "已保存"); };
                ((IHttpHandler)page).ProcessRequest(HttpContext.Current);
                // Flush pushes the buffered response into SiteHost.Output so it can be read back.
                HttpContext.Current.Response.Flush();
                return SiteHost.Output.ToString();
            });
            Assert.Contains("<script type='text/javascript'>alert('已保存');</script>", (string)output);
        }

        [Fact]
        public void AlertBackAndAlertJumpWriteTheirScriptToTheResponse()
        {
            SiteHost site = SiteHost.Create();
            object output = site.Run(() =>
            {
                Myfuncation.AlertBack("出错");
                Myfuncation.AlertJump("好", "/pay.aspx");
                HttpContext.Current.Response.Flush();
                return SiteHost.Output.ToString();
            });
            // Both helpers write straight to the response in call order, so their scripts appear
            // back to back.
            Assert.Contains("<script>alert('出错');history.back(-1);</script><script>alert('好');window.location='/pay.aspx';</script>", (string)output);
        }
    }
}
