/*
 * Drives the admin screens end to end through Browser and SiteFixture. Each test logs in, seeds
 * rows with site.Exec, posts back forms, then checks the rendered HTML and the database or files
 * behind it. Every value a test creates carries the suffix u, so searches and regexes match only
 * that test's own rows. The tests that change shared state, the web.config settings and the
 * default index template, put the old content back in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace MyMusic.Tests
{
    /// <summary>Admin screens (settings, system info, comments, hosts, links, templates, managers), run by a logged-in admin from Frame.html.</summary>
    [Collection("Site")]
    public class AdminScreenTests
    {
        readonly SiteFixture site;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own eight hex
        /// characters from a fresh GUID.
        /// </summary>
        readonly string u = Guid.NewGuid().ToString("N").Substring(0, 8);
        public AdminScreenTests(SiteFixture site) { this.site = site; }

        /// <summary>
        /// The link is HTML-decoded first (for example &amp;amp; becomes &amp;) and then resolved
        /// against the browser's current URL, so relative links from the page work.
        /// </summary>
        static string Follow(Browser b, string link) { return b.Get(new Uri(b.Url, HttpUtility.HtmlDecode(link)).ToString()); }

        static string Row(string html, string text)
        {
            // Matches the one table row that contains text without running past a </tr>. If there
            // is no such row it gives an empty string, and the Contains asserts on it then fail.
            return Regex.Match(html, "<tr[^>]*>((?!</tr>).)*" + Regex.Escape(text) + "((?!</tr>).)*</tr>", RegexOptions.Singleline).Value;
        }

        /// <summary>
        /// Returns the first href containing part, or an empty string if there is none.
        /// </summary>
        static string Href(string html, string part) { return Regex.Match(html, "href=\"([^\"]*" + Regex.Escape(part) + "[^\"]*)\"").Groups[1].Value; }

        /// <summary>
        /// Delete actions are JavaScript location='...' assignments inside the row rather than
        /// hrefs.
        /// </summary>
        static string DelLink(string row) { return Regex.Match(row, "location='([^']+)'").Groups[1].Value; }

        int Count(string sql, params object[] args) { return Convert.ToInt32(site.Scalar(sql, args)); }

        [Fact]
        public void Config_SavesSettingsToWebConfigAndHomePage()
        {
            // The style folder exists only while the screen loads; it is deleted right after. So
            // the test checks only that the drop-down listed it.
            string style = Path.Combine(site.RunDir, "MyMusic", "templets", "s" + u);
            Directory.CreateDirectory(style);
            Browser b = site.Screen("Admin_Config.aspx");
            Directory.Delete(style);
            Assert.Contains(">default</option>", b.Html);
            Assert.Contains(">s" + u + "</option>", b.Html);
            // These values are posted back in finally, so the site name and keywords in web.config
            // return to what they were even if an assertion fails.
            var old = Browser.FormFields(b.Html);
            try
            {
                b.PostBack("Button2", "txtSiteName", "Site" + u, "txtKeywords", "kw" + u);
                Assert.Contains("更新成功", b.Html);
                string config = File.ReadAllText(Path.Combine(site.RunDir, "MyMusic", "web.config"));
                Assert.Contains("\"Site" + u + "\"", config);
                Assert.Contains("\"kw" + u + "\"", config);
                Assert.Contains("<title>Site" + u + "</title>", site.MyMusic().Get(""));
                b.Get("ManageMent/Admin_Config.aspx");
                Assert.Equal("Site" + u, Browser.FormFields(b.Html)["txtSiteName"]);
            }
            finally { b.Get("ManageMent/Admin_Config.aspx"); b.PostBack("Button2", "txtSiteName", old["txtSiteName"], "txtKeywords", old["txtKeywords"]); }
        }

        [Fact]
        public void SystemInfo_ShowsCpuOfEachHostInUse()
        {
            // A random id in 100000–899999 keeps the seeded hosts clear of existing rows in
            // practice. Nothing here checks for a clash.
            int id = new Random().Next(100000, 900000);
            // Both hosts point at the app server so the CPU URL for the host in use can really be
            // fetched. Only the host with IsUse 1 may appear on the page.
            site.Exec("insert into Host (HostID,HostIP,Domain,IsUse) values (@p0,@p1,@p2,1)", id, "on" + u, site.AppServerUrl.TrimEnd('/'));
            site.Exec("insert into Host (HostID,HostIP,Domain,IsUse) values (@p0,@p1,@p2,0)", id + 1, "off" + u, site.AppServerUrl.TrimEnd('/'));
            Browser b = site.Screen("SystemInfo.aspx");
            Assert.Contains("管理员：admin", b.Html);
            Assert.DoesNotContain("off" + u, b.Html);
            // Finds the block for the seeded host and captures the URL its script requests for the
            // CPU value, stopping before the &t= parameter.
            Match block = Regex.Match(b.Html, "主机 " + id + " \\(on" + u + "\\).*?id=\"cpu" + id + "\".*?x\\.open\\(\"GET\", \"([^\"]+)&t=", RegexOptions.Singleline);
            Assert.True(block.Success, b.Html);
            // The value is taken as one to three digits, both through the host's URL and from the
            // local Monitor page.
            Assert.Matches("^\\d{1,3}$", b.Get("ManageMent/" + block.Groups[1].Value).Trim());
            Assert.Matches("^\\d{1,3}$", b.Get("ManageMent/AjaxAction/Monitor.aspx").Trim());
        }

        [Fact]
        public void Comments_ShowObjectNamesAndDelete()
        {
            int id = new Random().Next(100000, 900000);
            site.Exec("insert into Singer (SingerID,SingerName) values (@p0,@p1)", id, "singer" + u);
            // Reusing @p0 as SingerID and SpecialID ties the album and song to the seeded singer
            // and album.
            site.Exec("insert into Special (SpecialID,SpecialName,SingerID) values (@p0,@p1,@p0)", id, "album" + u);
            site.Exec("insert into Music (MusicID,MusicName,SingerID,SpecialID) values (@p0,@p1,@p0,@p0)", id, "song" + u);
            // ObjType 1, 2 and 3 give the singer, album and song comments whose rows are checked
            // below.
            for (int t = 1; t <= 3; t++)
                site.Exec("insert into Comment (CommentContent,ObjID,ObjType) values (@p0,@p1,@p2)", "c" + u + "-" + t, id, t);
            // A negative ObjID matches no song, so the row must say the song was deleted.
            site.Exec("insert into Comment (CommentContent,ObjID,ObjType) values (@p0,@p1,3)", "c" + u + "-4", -id);   // on a song that is gone
            Browser b = site.Screen("Comment/Admin_Comment.aspx");
            b.PostBack("btnSearch", "txtKW", "c" + u);
            Assert.Contains("kw=c" + u, b.Url.Query);
            string r1 = Row(b.Html, "c" + u + "-1"), r2 = Row(b.Html, "c" + u + "-2"), r3 = Row(b.Html, "c" + u + "-3");
            Assert.Contains("singer" + u, r1); Assert.Contains("歌手评论", r1);
            Assert.Contains("album" + u, r2); Assert.Contains("专辑评论", r2);
            Assert.Contains("song" + u, r3); Assert.Contains("歌曲评论", r3);
            string r4 = Row(b.Html, "c" + u + "-4");
            Assert.Contains("歌曲已被删除", r4);
            Func<string, string> box = r => Regex.Match(r, "name=\"([^\"]*CheckBox1)\"").Groups[1].Value;
            // Ticks rows 1, 2 and 4 and deletes them in one post-back. The Scalar below proves
            // only comment 3 is left.
            b.PostBack("Button1", box(r1), "on", box(r2), "on", box(r4), "on");
            Assert.Equal("c" + u + "-3", site.Scalar("select CommentContent from Comment where CommentContent like @p0", "c" + u + "%"));
            Follow(b, DelLink(Row(b.Html, "c" + u + "-3")));
            Assert.Contains("删除成功", b.Html);
            Assert.Equal(0, Count("select count(1) from Comment where CommentContent like @p0", "c" + u + "%"));
        }

        [Fact] // paging and search of the admin lists (their shared code, on comments)
        public void AdminList_PagesSearchesAndKeepsPageInRange()
        {
            // Nineteen comments at 18 per page give a full first page and a one-row second page.
            for (int i = 0; i < 19; i++)
                site.Exec("insert into Comment (CommentContent,ObjID,ObjType) values (@p0,0,0)", "p" + u + "-" + i);
            Browser b = site.Admin();
            b.Get("ManageMent/Comment/Admin_Comment.aspx?kw=p" + u);
            // Opening the list without a page parameter lands on a URL with page=1.
            Assert.Contains("page=1", b.Url.Query);
            Assert.Equal(18, Regex.Matches(b.Html, "p" + u + "-\\d+").Count);
            b.Get("ManageMent/Comment/Admin_Comment.aspx?page=1&kw=p" + u);
            Assert.Equal(18, Regex.Matches(b.Html, "p" + u + "-\\d+").Count);
            // The page drop-down must have exactly two options, one per page.
            Assert.Equal(2, Regex.Matches(b.Html, "<option[^>]*value=\"\\d\"").Count);
            b.PostBack("btnNext");
            Assert.Contains("page=2", b.Url.Query);
            // Page 2 holds the single remaining row, and it is -0, the first one inserted.
            Assert.Equal("p" + u + "-0", Regex.Match(b.Html, "p" + u + "-\\d+").Value);
            // Page 7 is out of range and lands on the last page, 2, keeping the search keyword.
            b.Get("ManageMent/Comment/Admin_Comment.aspx?page=7&kw=p" + u);
            Assert.Contains("page=2", b.Url.Query);
            Assert.Contains("kw=p" + u, b.Url.Query);
            b.PostBack("btnFrist");
            Assert.Contains("page=1", b.Url.Query);
            b.Get("ManageMent/Comment/Admin_Comment.aspx?page=1&kw=none" + u);
            Assert.Contains("暂时无数据", b.Html);
        }

        [Fact]
        public void Hosts_AddEditAnswerDomainDelete()
        {
            Browser b = site.Screen("Host/Admin_Host.aspx");
            Follow(b, Href(b.Html, "Do_Host.aspx?a=add"));
            // The expected new HostID is read before the add. coalesce makes it 1 when the table
            // is empty.
            int next = Count("select coalesce(max(HostID),0)+1 from Host");
            b.PostBack("Button2", "txtSubject", "h" + u, "txtDomain", "http://d" + u, "cbxIsUse", "on");
            Assert.Contains("添加成功", b.Html);
            var row = site.Query("select HostID,IsUse from Host where HostIP=@p0", "h" + u).Rows[0];
            Assert.Equal(next, Convert.ToInt32(row[0]));
            Assert.True((bool)row[1]);
            b.Get("ManageMent/Host/Admin_Host.aspx?page=1&kw=h" + u);
            string r = Row(b.Html, "h" + u);
            Assert.Contains("http://d" + u, r);
            Follow(b, Href(r, "a=edit"));
            Assert.Equal("http://d" + u, Browser.FormFields(b.Html)["txtDomain"]);
            b.PostBack("Button2", "txtDomain", "http://e" + u);
            Assert.Contains("修改成功", b.Html);
            // The gethost action must answer with the edited domain, not the first one.
            Assert.StartsWith("http://e" + u, b.Get("ManageMent/AjaxAction/Admin_Do.aspx?a=gethost&hostid=" + next));
            b.Get("ManageMent/Host/Admin_Host.aspx?page=1&kw=h" + u);
            Follow(b, DelLink(Row(b.Html, "h" + u)));
            Assert.Equal(0, Count("select count(1) from Host where HostIP=@p0", "h" + u));
        }

        [Fact]
        public void Links_AddEditDeleteShowOnHomePage()
        {
            Browser b = site.Screen("Templets/Admin_Link.aspx");
            Follow(b, Href(b.Html, "Do_Link.aspx?a=add"));
            // As with hosts, the expected LinkID is max plus one, read before the add.
            int next = Count("select coalesce(max(LinkID),0)+1 from SiteLink");
            b.PostBack("Button2", "txtSubject", "L" + u, "txtDomain", "http://l" + u);
            Assert.Contains("添加成功", b.Html);
            Assert.Equal(next, Count("select LinkID from SiteLink where SiteName=@p0", "L" + u));
            Assert.Contains("<a href=\"http://l" + u + "\">L" + u + "</a>", site.MyMusic().Get(""));
            b.Get("ManageMent/Templets/Admin_Link.aspx?page=1&kw=L" + u);
            Follow(b, Href(Row(b.Html, "L" + u), "a=edit"));
            b.PostBack("Button2", "txtSubject", "M" + u);
            Assert.Contains("修改成功", b.Html);
            Assert.Contains(">M" + u + "</a>", site.MyMusic().Get(""));
            b.Get("ManageMent/Templets/Admin_Link.aspx?page=1&kw=M" + u);
            Follow(b, DelLink(Row(b.Html, "M" + u)));
            Assert.DoesNotContain("M" + u, site.MyMusic().Get(""));
        }

        [Fact]
        public void Templets_EditShowsOnHomePage()
        {
            string file = Path.Combine(site.RunDir, "MyMusic", "templets", "default", "index.html");
            // The original bytes are written back in finally, so the default home template is
            // unchanged after the test.
            byte[] orig = File.ReadAllBytes(file);
            try
            {
                Browser b = site.Screen("Templets/Admin_Templets.aspx");
                Assert.Contains(">bang.html</a>", b.Html);
                Follow(b, Href(b.Html, "b=index.html"));
                string text = Browser.FormFields(b.Html)["txtContent"];
                Assert.Contains("$PublicData.GetLinks(20)", text);
                // Only the Links heading is changed, so the home page still renders and must show
                // the new heading.
                b.PostBack("Button2", "txtContent", text.Replace("<h2>Links</h2>", "<h2>T" + u + "</h2>"));
                Assert.Contains("更新成功", b.Html);
                Assert.Contains("<h2>T" + u + "</h2>", site.MyMusic().Get(""));
            }
            finally { File.WriteAllBytes(file, orig); }
        }

        [Fact] // Do_Templets loads only .html files inside the style's folder
        public void Templets_RefuseOtherFiles()
        {
            Browser b = site.Admin();
            // The paths cover a file that is not .html, a non-.html name in the folder, and
            // climbing out with /, with \, and through default/../. Each must be refused.
            foreach (string path in new[] { "../../web.config", "index.htm", "../../index.html", "..\\..\\index.html", "../default/../../index.html" })
            {
                b.Get("ManageMent/Templets/Do_Templets.aspx?a=x&b=" + HttpUtility.UrlEncode(path));
                Assert.Contains("非法操作", b.Html);
                Assert.Equal("", Browser.FormFields(b.Html)["txtContent"]);
                // The post-back is refused too, so no content can be written to these paths.
                b.PostBack("Button2", "txtContent", "x");
                Assert.Contains("非法操作", b.Html);
            }
        }

        [Fact]
        public void Managers_AddLoginEditDelete()
        {
            Browser b = site.Screen("User/Admin_Manager.aspx");
            Follow(b, Href(b.Html, "Do_Manager.aspx?a=add"));
            b.PostBack("Button2", "txtSubject", "m" + u, "txtPass", "p" + u);
            Assert.Contains("添加成功", b.Html);
            string hash = (string)site.Scalar("select PassWord from Manager where ManagerName=@p0", "m" + u);
            // The stored password is not the plain text that was entered.
            Assert.NotEqual("p" + u, hash);
            Assert.EndsWith("Frame.html", site.Admin("m" + u, "p" + u).Url.AbsolutePath);
            b.Get("ManageMent/User/Admin_Manager.aspx?page=1&kw=m" + u);
            Follow(b, Href(Row(b.Html, "m" + u), "a=edit"));
            // The edit form shows the stored hash in the password box. Posting it back unchanged
            // keeps the same hash, so the old password still logs in after the rename.
            Assert.Equal(hash, Browser.FormFields(b.Html)["txtPass"]);
            b.PostBack("Button2", "txtSubject", "n" + u);
            Assert.Contains("修改成功", b.Html);
            Assert.Equal(hash, site.Scalar("select PassWord from Manager where ManagerName=@p0", "n" + u));
            Assert.EndsWith("Frame.html", site.Admin("n" + u, "p" + u).Url.AbsolutePath);
            b.Get("ManageMent/User/Admin_Manager.aspx?page=1&kw=n" + u);
            Follow(b, DelLink(Row(b.Html, "n" + u)));
            Assert.Contains("删除成功", b.Html);
            Assert.Equal(0, Count("select count(1) from Manager where ManagerName=@p0", "n" + u));
        }

        [Fact] // a changed password is hashed again; an admin cannot delete itself
        public void Managers_NewPasswordHashedAndSelfDeleteRefused()
        {
            Browser b = site.Admin();
            b.Get("ManageMent/User/Do_Manager.aspx?a=add");
            b.PostBack("Button2", "txtSubject", "q" + u, "txtPass", "p" + u);
            int id = Count("select ID from Manager where ManagerName=@p0", "q" + u);
            b.Get("ManageMent/User/Do_Manager.aspx?a=edit&id=" + id);
            b.PostBack("Button2", "txtPass", "r" + u);
            // A newly typed password is stored hashed, and afterwards only the new password logs
            // in.
            Assert.NotEqual("r" + u, site.Scalar("select PassWord from Manager where ID=@p0", id));
            Assert.DoesNotContain("Frame.html", site.Admin("q" + u, "p" + u).Url.AbsolutePath);
            Browser q = site.Admin("q" + u, "r" + u);
            Assert.EndsWith("Frame.html", q.Url.AbsolutePath);
            q.Get("ManageMent/User/Do_Manager.aspx?a=del&id=" + id);
            // Even the manager's own session gets a refusal, and the row is still there.
            Assert.Contains("不可以删除自己", q.Html);
            Assert.Equal(1, Count("select count(1) from Manager where ID=@p0", id));
        }
    }
}
