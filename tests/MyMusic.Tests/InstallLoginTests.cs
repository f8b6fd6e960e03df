/*
 * Drives the installer and the admin login through a Browser against a running site, then checks
 * the returned HTML, the deployed web.config and the database. InstallerStepsOnNewSite builds and
 * disposes a SiteFixture of its own. AdminLogin and AdminPagesNeedLogin use the fixture injected
 * for the "Site" collection. Links and redirect targets are pulled out of each returned page with
 * regular expressions, so the tests follow the site's own flow and build no URLs of their own.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Common;
using MyMusic.DBUtility;
using Xunit;

namespace MyMusic.Tests
{
    /// <summary>
    /// xUnit gives every class in the "Site" collection the same SiteFixture and does not run them
    /// in parallel with each other.
    /// </summary>
    [Collection("Site")]
    public class InstallLoginTests
    {
        readonly SiteFixture site;
        public InstallLoginTests(SiteFixture site) { this.site = site; }

        static string Setting(SiteFixture s, string key)
        {
            // The key goes into the pattern unescaped, so it must be plain text. A missing key and
            // an empty value both come back as "", because Groups[1].Value of a failed match is
            // empty.
            return Regex.Match(File.ReadAllText(Path.Combine(s.RunDir, "MyMusic", "web.config")), "key=\"" + key + "\" value=\"([^\"]*)\"").Groups[1].Value;
        }

        // The installer on a site of its own (the shared one is locked once installed): wrong password, typo, then steps 0-4 and the lock.
        [Fact]
        public void InstallerStepsOnNewSite()
        {
            using (SiteFixture s = new SiteFixture())
            {
                // A fresh name on each run, for example "i" plus eight hex digits, keeps the
                // manager row apart from rows left by other runs.
                string u = "i" + Guid.NewGuid().ToString("N").Substring(0, 8);
                Browser b = s.MyMusic();
                b.Get("Install/Default.aspx");
                // The hrefs in the page are relative to Install/, so that folder is put in front
                // of the captured value.
                b.Get("Install/" + Regex.Match(b.Html, "href=\"([^\"]*step=1)\"").Groups[1].Value);
                b.Get("Install/" + Regex.Match(b.Html, "href=\"([^\"]*step=2)\"").Groups[1].Value);
                // Name/value pairs side by side: index 7 is the dbpw value and index 13 is the
                // password2 value, which the later steps overwrite.
                string[] form = { "dbhost", s.SqlServer, "dbname", SiteFixture.Database, "dbuser", SiteFixture.User, "dbpw", "wrong", "username", u, "password1", "pw1", "password2", "pw1" };
                b.PostBack(null, form);
                Assert.Equal("?step=2", b.Url.Query);
                Assert.Contains("alert('数据库连接失败", b.Html);
                // The database password is now right, but the confirmation no longer matches. Step
                // 2 must then stay put, add no manager and leave ConnectionString empty.
                form[7] = SiteFixture.Password; form[13] = "pw2";
                b.PostBack(null, form);
                Assert.Equal("?step=2", b.Url.Query);
                Assert.Equal("0", s.Scalar("select count(1) from Manager").ToString());
                Assert.Equal("", Setting(s, "ConnectionString"));
                form[13] = "pw1";
                b.PostBack(null, form);
                Assert.Equal("?step=3", b.Url.Query);
                // The stored connection string is DES-encrypted. Decrypting it must give exactly
                // the server/database/uid/pwd string built from the form.
                Assert.Equal(string.Format("server={0};database={1};uid={2};pwd={3}", s.SqlServer, SiteFixture.Database, SiteFixture.User, SiteFixture.Password),
                    DESEncrypt.Decrypt(Setting(s, "ConnectionString")));
                // The manager password is kept as Utils.MD5 of the plain text, not as the text
                // itself.
                Assert.Equal(Utils.MD5("pw1"), s.Scalar("select PassWord from Manager where ManagerName=@p0", u));
                Assert.Contains("写入分类 轻音乐", b.Html);
                Assert.Contains("写入榜单 睡前音乐", b.Html);
                Assert.Equal("9", s.Scalar("select count(1) from SingerType").ToString());
                Assert.Equal("14", s.Scalar("select count(1) from BangList").ToString());
                b.Get("Install/" + Regex.Match(b.Html, "href=\"([^\"]*step=4)\"").Groups[1].Value);
                Assert.Contains("安装完成", b.Html);
                Assert.Equal("true", Setting(s, "InstallLock"));
                // Once InstallLock is true, every step from 0 to 4 must send the browser to
                // step=5. The manager count below shows that no step ran again.
                for (int i = 0; i <= 4; i++)
                {
                    b.Get("Install/Default.aspx?step=" + i);
                    Assert.Equal("?step=5", b.Url.Query);
                }
                Assert.Equal("1", s.Scalar("select count(1) from Manager").ToString());
            }
        }

        // Login.html, the code image and CheckLogin.aspx: each refusal with its message back to the login page, then a right login.
        [Fact]
        public void AdminLogin()
        {
            site.Install();
            string u = "l" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // LastLogin and LastIP start with old values, so the checks after the successful login
            // show that the login updated them.
            site.Exec("insert into Manager (ManagerName,PassWord,LastLogin,LastIP) values (@p0,@p1,'2000-01-01','0.0.0.0')", u, Utils.MD5("pw"));
            Browser b = site.MyMusic();
            string used = null;
            // Each case gives the user, the password, the code and the start of the expected
            // alert. A null code means the real code read from the image.
            foreach (var t in new[] { new[] { "", "pw", "x", "用户名或密码不能为空" }, new[] { u, "pw", "wrong", "错误的验证码" }, new[] { u, "bad", null, "用户名或密码错误" } })
            {
                b.Get("ManageMent/Login.html");
                string code = SiteSteps.ReadCode(site, b);
                b.Get("ManageMent/Login.html");
                // The code sent is kept in used. After the loop it holds the real code, which the
                // wrong-password try has already spent.
                b.Post("ManageMent/CheckLogin.aspx", "UN", t[0], "PS", t[1], "VC", used = t[2] ?? code);
                Assert.Contains("alert('" + t[3], b.Html);
                // Each refusal answers with a script. The test follows its location.href and
                // expects the login form (field UN) again.
                b.Get(Regex.Match(b.Html, "location.href='([^']*)'").Groups[1].Value);
                Assert.Contains("name=\"UN\"", b.Html);
            }
            b.Post("ManageMent/CheckLogin.aspx", "UN", u, "PS", "pw", "VC", used);   // a code serves one try
            Assert.Contains("alert('验证码无效", b.Html);
            b.Get("ManageMent/Login.html");
            string c = SiteSteps.ReadCode(site, b);
            b.Get("ManageMent/Login.html");
            // The code is sent in upper case, so the check must accept it whatever its case.
            b.Post("ManageMent/CheckLogin.aspx", "UN", u, "PS", "pw", "VC", c.ToUpper());
            Assert.Equal("/ManageMent/Frame.html", b.Url.AbsolutePath);
            foreach (string screen in new[] { "Admin_Config", "SystemInfo", "Admin_SingerType", "Admin_Singer", "Admin_Special", "Admin_Music", "Admin_BangList",
                "Set_MakeHtml", "Make_Special", "Make_BangDan", "Admin_Comment", "Admin_Host", "Admin_Link", "Admin_Templets", "Admin_Manager" })
                Assert.Contains(screen + ".aspx\"", b.Html);
            var row = site.Query("select LastLogin,LastIP from Manager where ManagerName=@p0", u).Rows[0];
            Assert.True((DateTime.Now - (DateTime)row[0]).TotalMinutes < 5);
            Assert.Equal("127.0.0.1", row[1]);
            // Only the final login counts. None of the refused or spent-code tries may write a Log
            // row with this Result value.
            Assert.Equal("1", site.Scalar("select count(1) from [Log] where UserName=@p0 and Result='成功'", u).ToString());
            b.Get("ManageMent/SystemInfo.aspx");
            Assert.Contains("管理员：" + u, b.Html);
        }

        // CheckSession turns an admin page away before login; after login it opens, and a session holding only the ID reads the name back.
        [Fact]
        public void AdminPagesNeedLogin()
        {
            Browser b = site.MyMusic();
            // Without a session, an admin page must answer only the alert script and render no
            // form.
            b.Get("ManageMent/Music/Admin_Singer.aspx");
            Assert.Contains("alert('未登录或登陆超时", b.Html);
            Assert.DoesNotContain("<form", b.Html);
            b.Get(Regex.Match(b.Html, "location.href='([^']*)'").Groups[1].Value);
            Assert.Equal("/ManageMent/Login.html", b.Url.AbsolutePath);
            b = site.Admin();
            b.Get("ManageMent/SystemInfo.aspx");
            Assert.Contains("管理员：" + SiteSteps.AdminName, b.Html);
            // no page of the product leaves only the ID: a test handler drops the name from the session
            File.WriteAllText(Path.Combine(site.RunDir, "MyMusic", "TestDropName.ashx"), "<%@ WebHandler Language=\"C#\" Class=\"TestDropName\" %>\n" +
                "public class TestDropName : System.Web.IHttpHandler, System.Web.SessionState.IRequiresSessionState {\n public bool IsReusable { get { return true; } }\n" +
                " public void ProcessRequest(System.Web.HttpContext c) { c.Session.Remove(\"KEN_AdminName\"); c.Response.Write(c.Session[\"KEN_AdminID\"] != null); } }\n");
            // The handler removes KEN_AdminName and writes whether KEN_AdminID is still set, so
            // "True" means the session now holds only the ID.
            Assert.Equal("True", b.Get("TestDropName.ashx"));
            b.Get("ManageMent/SystemInfo.aspx");
            // SystemInfo still shows the name, so it has to restore the name from the ID.
            Assert.Contains("管理员：" + SiteSteps.AdminName, b.Html);
        }
    }
}
