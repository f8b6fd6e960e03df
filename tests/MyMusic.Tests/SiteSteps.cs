using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace MyMusic.Tests
{
    /// <summary>What a person does first on a new site: install it, then log in as its admin.</summary>
    public static class SiteSteps
    {
        public const string AdminName = "admin", AdminPassword = "admin888";
        static readonly object gate = new object();

        /// <summary>Runs the installer's steps 0 to 4 as its pages lead, once per started site.</summary>
        public static void Install(this SiteFixture site)
        {
            lock (gate)
            {
                if (site.Scalar("select count(1) from Manager where ManagerName=@p0", AdminName).ToString() != "0") return;
                Browser b = site.MyMusic();
                b.Get("Install/Default.aspx");
                b.Get(Link(b, "step=1"));
                b.Get(Link(b, "step=2"));
                b.PostBack(null, "dbhost", site.SqlServer, "dbname", SiteFixture.Database, "dbuser", SiteFixture.User,
                    "dbpw", SiteFixture.Password, "username", AdminName, "password1", AdminPassword, "password2", AdminPassword);
                Assert.Contains("step=3", b.Url.Query);
                b.Get(Link(b, "step=4"));
            }
        }

        /// <summary>A browser logged in through Login.html and CheckLogin.aspx, reading the code image as a person would.</summary>
        public static Browser Admin(this SiteFixture site, string name = AdminName, string password = AdminPassword)
        {
            site.Install();
            Browser b = site.MyMusic();
            b.Get("ManageMent/Login.html");
            b.Post("ManageMent/CheckLogin.aspx", "UN", name, "PS", password, "VC", ReadCode(site, b));
            return b;
        }

        /// <summary>An admin's browser on the screen that Frame.html links with an address ending in link.</summary>
        public static Browser Screen(this SiteFixture site, string link)
        {
            Browser b = site.Admin();
            Match m = Regex.Match(b.Html, "href=\"([^\"]*" + Regex.Escape(link) + ")\"");
            Assert.True(m.Success, "no link " + link + " in " + b.Url);
            b.Get(new System.Uri(b.Url, m.Groups[1].Value).ToString());
            return b;
        }

        /// <summary>Loads the login page's code image, then reads its code through a test-only handler in the run's copy of the site.</summary>
        public static string ReadCode(SiteFixture site, Browser b)
        {
            string handler = Path.Combine(site.RunDir, "MyMusic", "TestCode.ashx");
            if (!File.Exists(handler))
                File.WriteAllText(handler, "<%@ WebHandler Language=\"C#\" Class=\"TestCode\" %>\n" +
                    "public class TestCode : System.Web.IHttpHandler, System.Web.SessionState.IReadOnlySessionState {\n" +
                    " public bool IsReusable { get { return true; } }\n" +
                    " public void ProcessRequest(System.Web.HttpContext c) { c.Response.Write(c.Session[\"SSVC\"]); } }\n");
            b.Get(Regex.Match(b.Html, "<img src=\"([^\"]+)\"").Groups[1].Value.Replace("../", ""));
            return b.Get("TestCode.ashx");
        }

        static string Link(Browser b, string part)
        {
            return Regex.Match(b.Html, "href=\"([^\"]*" + Regex.Escape(part) + "[^\"]*)\"").Groups[1].Value.Insert(0, "Install/");
        }
    }
}
