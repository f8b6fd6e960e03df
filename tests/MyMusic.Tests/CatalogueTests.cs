/*
 * Tests the MyMusic admin catalogue screens. Rows are seeded directly into the database through
 * SiteFixture. The screens are then driven with a Browser by following links found in the HTML and
 * posting back forms. The database and the generated static pages are checked afterwards. Follow
 * and Tick pull link targets and checkbox names out of the rendered HTML with regular expressions,
 * so they depend on the screens' exact markup. Add inserts a row with the next free code, and the
 * helpers Type, Singer, Album, Song, Entry and Chart wrap it with fixed defaults. Names carry a
 * random U() suffix so the searches only find this test's rows.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace MyMusic.Tests
{
    /// <summary>Admin catalogue screens: singer categories, singers, albums, songs, charts and static pages.</summary>
    [Collection("Site")]
    public class CatalogueTests
    {
        readonly SiteFixture site;
        public CatalogueTests(SiteFixture site) { this.site = site; }

        /// <summary>
        /// Eight hex characters of a new GUID, used to make names unique.
        /// </summary>
        static string U() { return Guid.NewGuid().ToString("N").Substring(0, 8); }

        /// <summary>Follows the link (href or the delete links' location='...') whose address ends with part.</summary>
        static Browser Follow(Browser b, string part)
        {
            // Group 1 captures the address up to and including part, ending at either kind of
            // quote. The first match in the page is used.
            Match m = Regex.Match(b.Html, "(?:href=\"|location=')([^\"']*" + Regex.Escape(part) + ")[\"']");
            Assert.True(m.Success, "no link " + part + " in " + b.Url);
            // The address is HTML-decoded, so "&amp;" becomes "&", then resolved against the
            // current URL so relative links work. b navigates in place and is returned for
            // chaining.
            b.Get(new Uri(b.Url, HttpUtility.HtmlDecode(m.Groups[1].Value)).ToString());
            return b;
        }

        /// <summary>The name of a grid row's checkbox labelled text.</summary>
        static string Tick(string html, object text)
        {
            // Looks for a name attribute whose tag is followed, after optional whitespace, by a
            // label whose text is text. The captured control name is posted with "on" to tick the
            // row.
            Match m = Regex.Match(html, "name=\"([^\"]+)\"[^>]*>\\s*<label[^>]*>" + text + "</label>");
            Assert.True(m.Success, "no checkbox " + text);
            return m.Groups[1].Value;
        }

        /// <summary>Inserts a row with the next free code in field code, as an import would; returns the code.</summary>
        int Add(string table, string code, string cols, params object[] v)
        {
            // The new code is the table's highest code plus one. coalesce makes it 1 on an empty
            // table; for example, a highest code of 41 gives 42.
            int c = Convert.ToInt32(site.Scalar("select coalesce(max(" + code + "),0)+1 from " + table));
            // The code becomes @p0 and the values in v follow it as @p1, @p2 and so on. cols must
            // therefore list the same number of columns in the same order.
            object[] a = new object[] { c }.Concat(v).ToArray();
            site.Exec("insert into " + table + " (" + code + "," + cols + ") values (" + string.Join(",", a.Select((x, i) => "@p" + i)) + ")", a);
            // Returns the code column, not the ID column. Row maps a code to its ID.
            return c;
        }
        int Type(string n) { return Add("SingerType", "SingerTypeID", "SingerTypeName,SortNum", n, 0); }
        int Singer(string n, int st) { return Add("Singer", "SingerID", "SingerName,SingerTypeID,DefaultCode,SingerEnName,SingerPhoto,Remark", n, st, "A", "", "", ""); }
        int Album(string n, int s, int st) { return Add("Special", "SpecialID", "SpecialName,SingerID,SingerTypeID,Language,Issue,SpecialStyle,Remark,SpecialPhoto,IssuingDate", n, s, st, 1, "", "", "", "", DateTime.Now); }
        int Song(string n, int s, int sp, int st) { return Add("Music", "MusicID", "MusicName,SingerID,SpecialID,SingerTypeID,Language,CodeType,IsLocal,PlayUrl,LrcContent,TextContent,HostID,FileName,PinYinName,DefaultCode", n, s, sp, st, 1, "mp3", false, "", "", "", 0, "", "", "A"); }
        int Entry(int m, int bang) { return Add("MusicForBang", "MfbID", "MusicID,BangListID,CreateDate", m, bang, DateTime.Now); }
        int Chart(string n) { return Add("BangList", "BangListID", "BangListName,InTop,CreateDate", n, true, DateTime.Now); }
        /// <summary>
        /// The admin edit and delete links carry the ID column, so tests look it up from the code.
        /// </summary>
        int Row(string table, string code, int c) { return Convert.ToInt32(site.Scalar("select ID from " + table + " where " + code + "=@p0", c)); }
        int Count(string sql, params object[] a) { return Convert.ToInt32(site.Scalar(sql, a)); }
        /// <summary>
        /// Fetches a page of the MyMusic site with a fresh Browser and requires status 200.
        /// </summary>
        string Page(string path) { Browser p = site.MyMusic(); p.Get(path); Assert.Equal(200, (int)p.Status); return p.Html; }

        [Fact]
        public void SingerTypesAreListedPagedSearchedAddedEditedAndDeleted()
        {
            string n = "T" + U();
            // Computed before the screen adds the row. The assertion after the add checks that the
            // screen also takes the highest code plus one.
            int next = Count("select coalesce(max(SingerTypeID),0)+1 from SingerType");
            Browser b = Follow(site.Screen("Music/Admin_SingerType.aspx"), "Do_SingerType.aspx?a=add");
            b.PostBack("Button2", "txtSubject", n, "txtSortCode", "3");
            Assert.Contains("添加成功", b.Html);
            Assert.Equal(next, Count("select SingerTypeID from SingerType where SingerTypeName=@p0", n));
            int id = Row("SingerType", "SingerTypeID", next);
            b = site.Screen("Music/Admin_SingerType.aspx");
            b.PostBack("btnSearch", "txtKW", n);
            Assert.Contains("共 1 条", b.Html);
            Follow(b, "a=edit&id=" + id).PostBack("Button2", "txtSubject", n + "e");
            Assert.Equal(next, Count("select SingerTypeID from SingerType where SingerTypeName=@p0", n + "e"));
            // The keyword n still matches the renamed row, whose name is n followed by "e".
            b.Get("ManageMent/Music/Admin_SingerType.aspx?page=1&kw=" + n);
            Follow(b, "a=del&id=" + id);
            Assert.Equal(0, Count("select count(1) from SingerType where ID=@p0", id));
            // Seeds 19 rows sharing the prefix n + "p". The trailing "<" in the checks below
            // anchors at the end of the cell text. The first-added row, p0, is missing from page 1
            // and shown on page 2, so a page holds fewer than 19 rows.
            for (int i = 0; i < 19; i++) Type(n + "p" + i);
            b.Get("ManageMent/Music/Admin_SingerType.aspx?page=1&kw=" + n + "p");
            Assert.Contains("共 19 条", b.Html);
            Assert.DoesNotContain(n + "p0<", b.Html);
            b.PostBack("btnNext");
            // The next-page button leads to an address with page=2 in its query.
            Assert.Contains("page=2", b.Url.Query);
            Assert.Contains(n + "p0<", b.Html);
        }

        [Fact]
        public void SingersAreListedFilteredAddedEditedDeletedWithTheirPages()
        {
            // The name starts with a Chinese character, and the singer's initial is expected to be
            // derived from it.
            string n = "张" + U();
            int st = Type("S" + U());
            Browser b = Follow(site.Screen("Music/Admin_Singer.aspx"), "Do_Singer.aspx?a=add");
            b.PostBack("Button2", "txtSubject", n, "ddlSingerType", st.ToString(), "txtRemark", "r");
            Assert.Contains("添加成功", b.Html);
            var r = site.Query("select * from Singer where SingerName=@p0", n).Rows[0];
            Assert.Equal("Z", r["DefaultCode"]);   // no initial chosen: taken from the name
            // SingerID names the static page file. ID is what the edit and delete links use.
            int s = (int)r["SingerID"], id = (int)r["ID"];
            // Adding a singer has already written html/singer/{SingerID}.html.
            Assert.Contains(n, Page("html/singer/" + s + ".html"));
            b = site.Screen("Music/Admin_Singer.aspx");
            // Searching without the first character checks that the keyword matches inside the
            // name.
            b.PostBack("btnSearch", "txtKW", n.Substring(1));
            Follow(b, "st=" + st + "&page=1");   // the row's category link
            Assert.Contains("共 1 条", b.Html);
            Assert.Contains(n, b.Html);
            // An initial chosen in the drop-down replaces the derived one.
            Follow(b, "a=edit&id=" + id).PostBack("Button2", "txtSubject", n + "e", "ddlDefaultCode", "Q");
            Assert.Equal("Q", site.Scalar("select DefaultCode from Singer where SingerID=@p0 and SingerName=@p1", s, n + "e"));
            // Editing rewrites the singer's static page with the new name.
            Assert.Contains(n + "e", Page("html/singer/" + s + ".html"));
            b.Get("ManageMent/Music/Admin_Singer.aspx?page=1&kw=" + n.Substring(1));
            Follow(b, "a=del&id=" + id);
            Assert.Equal(0, Count("select count(1) from Singer where ID=@p0", id));
        }

        [Fact] // singers: a name that exists is refused
        public void SingerWithATakenNameIsRefused()
        {
            string n = "N" + U();
            Singer(n, Type("S" + U()));
            Browser b = Follow(site.Screen("Music/Admin_Singer.aspx"), "Do_Singer.aspx?a=add");
            b.PostBack("Button2", "txtSubject", n);
            Assert.Contains("数据库中已存在此歌手", b.Html);
            // The refused add leaves exactly the one seeded row.
            Assert.Equal(1, Count("select count(1) from Singer where SingerName=@p0", n));
        }

        /// <summary>
        /// Fixed byte arrays posted as photo bodies. The file name given with each upload decides
        /// how the screens treat them.
        /// </summary>
        static readonly byte[] Jpeg = Convert.FromBase64String("/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDAAgGBgcGBQgHBwcJCQgKDBQNDAsLDBkSEw8UHRofHh0aHBwgJC4nICIsIxwcKDcpLDAxNDQ0Hyc5PTgyPC4zNDL/2wBDAQkJCQwLDBgNDRgyIRwhMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjIyMjL/wAARCAACAAIDASIAAhEBAxEB/8QAHwAAAQUBAQEBAQEAAAAAAAAAAAECAwQFBgcICQoL/8QAtRAAAgEDAwIEAwUFBAQAAAF9AQIDAAQRBRIhMUEGE1FhByJxFDKBkaEII0KxwRVS0fAkM2JyggkKFhcYGRolJicoKSo0NTY3ODk6Q0RFRkdISUpTVFVWV1hZWmNkZWZnaGlqc3R1dnd4eXqDhIWGh4iJipKTlJWWl5iZmqKjpKWmp6ipqrKztLW2t7i5usLDxMXGx8jJytLT1NXW19jZ2uHi4+Tl5ufo6erx8vP09fb3+Pn6/8QAHwEAAwEBAQEBAQEBAQAAAAAAAAECAwQFBgcICQoL/8QAtREAAgECBAQDBAcFBAQAAQJ3AAECAxEEBSExBhJBUQdhcRMiMoEIFEKRobHBCSMzUvAVYnLRChYkNOEl8RcYGRomJygpKjU2Nzg5OkNERUZHSElKU1RVVldYWVpjZGVmZ2hpanN0dXZ3eHl6goOEhYaHiImKkpOUlZaXmJmaoqOkpaanqKmqsrO0tba3uLm6wsPExcbHyMnK0tPU1dbX2Nna4uPk5ebn6Onq8vP09fb3+Pn6/9oADAMBAAIRAxEAPwD5/ooooA//2Q==");
        static readonly byte[] Gif = Convert.FromBase64String("R0lGODdhAgACAIAAAAAAAAAAACwAAAAAAgACAIAAAAAAAAACAoRRADs=");

        [Fact] // singer photo: AppServer's UploadService stores a thumbnail; a new upload on edit removes the old one
        public void SingerPhotoUploadsThroughAppServer()
        {
            string n = "P" + U();
            int id = Row("Singer", "SingerID", Singer(n, Type("S" + U())));
            Browser b = site.Screen("Music/Admin_Singer.aspx");
            b.PostBack("btnSearch", "txtKW", n);
            // A .txt name is refused with the screen's message, and no upload link appears.
            Follow(b, "a=edit&id=" + id).PostBackFile("btnUpload", "fu", "a.txt", Gif);
            Assert.Contains("只能上传", b.Html);
            // Reads the first absolute http link opening in a new tab, which is where the edit
            // screen shows the stored photo's address.
            Func<string> link = () => Regex.Match(b.Html, "<a href=\"(http[^\"]+)\" target=\"_blank\">").Groups[1].Value;
            b.PostBackFile("btnUpload", "fu", "a.jpg", Jpeg);
            string first = link();
            Assert.StartsWith(site.AppServerUrl + "UploadFile/SingerPhoto/", first);
            Browser a = site.AppServer();
            a.Get(first);
            Assert.Equal(200, (int)a.Status);
            b.PostBackFile("btnUpload", "fu", "c.jpeg", Jpeg);   // a type the upload service refuses: its answer, no link
            Assert.Contains("不允许上传此类型文件", b.Html);
            // After the refusal the hidden address field still holds the first photo's address.
            Assert.Equal(first, Browser.FormFields(b.Html)["txtSourceUrl"]);
            b.PostBackFile("btnUpload", "fu", "b.gif", Gif);
            string second = link();
            // The upload service's names end in "_2" followed by the extension, as in the
            // AppServer tests.
            Assert.EndsWith("_2.gif", second);
            a.Get(first);
            // Uploading a new photo on edit removed the old file from AppServer, so it now answers
            // 404.
            Assert.Equal(404, (int)a.Status);
            a.Get(second);
            Assert.Equal(200, (int)a.Status);
            // Saving the form stores the second photo's address in the Singer row.
            b.PostBack("Button2");
            Assert.Equal(second, site.Scalar("select SingerPhoto from Singer where ID=@p0", id));
        }

        [Fact]
        public void AlbumsAreFilteredSearchedRecommendedEditedAndDeleted()
        {
            string n = "A" + U();
            int st = Type("S" + U()), s = Singer("S" + U(), st), a1 = Album(n + "1", s, st), a2 = Album(n + "2", s, st), id = Row("Special", "SpecialID", a1);
            Browser b = site.Screen("Music/Admin_Special.aspx");
            b.Get("ManageMent/Music/Admin_Special.aspx?page=1&stid=" + st);   // the category bar's link (the bar is cached)
            Assert.Contains("共 2 条", b.Html);
            Follow(b, "sid=" + s + "&page=1");
            Assert.Contains("共 2 条", b.Html);
            b.PostBack("btnSearch", "txtKW", n + "1");
            Assert.Contains("共 1 条", b.Html);
            // Calling the recommend address a first time marks the album recommended, and a second
            // call clears the mark. The list shows the state in a font element after the
            // SpecialCommend_ element.
            string list = b.Url.ToString(), recom = new Uri(b.Url, "../AjaxAction/Admin_Do.aspx?a=recom&typeid=2&spid=" + a1).ToString();
            Assert.Contains("已推荐", b.Get(recom));
            Assert.Matches("SpecialCommend_" + a1 + "[^>]*><font[^>]*>已推荐", b.Get(list));
            Assert.Contains("未推荐", b.Get(recom));
            Assert.Matches("SpecialCommend_" + a1 + "[^>]*><font[^>]*>未推荐", b.Get(list));
            Follow(b, "a=edit&id=" + id).PostBack("Button2", "txtSubject", n + "e");
            Assert.Equal(n + "e", site.Scalar("select SpecialName from Special where ID=@p0", id));
            b.Get("ManageMent/Music/Admin_Special.aspx?page=1&sid=" + s);
            // Ticks album a2 by its code and deletes the ticked rows with Button1.
            b.PostBack("Button1", Tick(b.Html, a2), "on");
            Assert.Equal(0, Count("select count(1) from Special where SpecialID=@p0", a2));
            Follow(b, "a=del&id=" + id);
            // Both albums of the singer are now gone: a2 through the ticked delete and a1 through
            // its delete link.
            Assert.Equal(0, Count("select count(1) from Special where SingerID=@p0", s));
            Add("Special", "SpecialID", "SpecialName", n + "x");   // no singer or language
            Add("Special", "SpecialID", "SpecialName,SingerID", n + "y", 0);   // a singer that is gone
            // Both odd rows are still listed, and a missing singer is shown as "无歌手".
            b.Get("ManageMent/Music/Admin_Special.aspx?page=1&kw=" + n);
            Assert.Contains("共 2 条", b.Html);
            Assert.Contains("无歌手", b.Html);
        }

        [Fact]
        public void SongsAreFilteredSearchedChartedEditedAndDeleted()
        {
            string n = "M" + U();
            int st = Type("S" + U()), s = Singer("S" + U(), st), sp = Album("A" + U(), s, st), bang = Chart("B" + U());
            // m3 has album 0. The album filter therefore counts 2 songs while the singer filter
            // counts 3.
            int m1 = Song(n + "1", s, sp, st), m2 = Song(n + "2", s, sp, st), m3 = Song(n + "3", s, 0, st);
            Browser b = site.Screen("Music/Admin_Music.aspx");
            b.Get("ManageMent/Music/Admin_Music.aspx?page=1&stid=" + st);   // the category bar's link (the bar is cached)
            Assert.Contains("共 3 条", b.Html);
            Follow(b, "spid=" + sp + "&page=1");
            Assert.Contains("共 2 条", b.Html);
            Follow(b, "sid=" + s + "&page=1");
            Assert.Contains("共 3 条", b.Html);
            b.PostBack("btnSearch", "txtKW", n + "3");
            Assert.Contains("共 1 条", b.Html);
            b.Get("ManageMent/Music/Admin_Music.aspx?page=1&sid=" + s);
            // The postback is raised by the chart drop-down with m1 and m2 ticked and bang chosen.
            // Both songs end up on that chart.
            b.PostBack("ddlBangList", Tick(b.Html, m1), "on", Tick(b.Html, m2), "on", "ddlBangList", bang.ToString());
            Assert.Equal(2, Count("select count(1) from MusicForBang where BangListID=@p0", bang));
            b.PostBack("Button1", Tick(b.Html, m3), "on");
            Assert.Equal(0, Count("select count(1) from Music where MusicID=@p0", m3));
            Follow(b, "a=edit&id=" + m1).PostBack("Button2", "txtSubject", n + "e");
            Assert.Equal(n + "e", site.Scalar("select MusicName from Music where MusicID=@p0", m1));
            b.Get("ManageMent/Music/Admin_Music.aspx?page=1&sid=" + s);
            Follow(b, "a=del&id=" + m1);
            // Only m2 is left for the singer, since m3 and m1 were deleted.
            Assert.Equal(1, Count("select count(1) from Music where SingerID=@p0", s));
            Add("Music", "MusicID", "MusicName,SingerID", n + "4", 0);   // no album or language, a singer that is gone
            b.Get("ManageMent/Music/Admin_Music.aspx?page=1&kw=" + n + "4");
            Assert.Contains("共 1 条", b.Html);
            Assert.Contains("无歌手", b.Html);
        }

        [Fact] // songs: a song already on the chart is not added twice; one on another chart is
        public void SongAlreadyOnTheChartIsNotAddedTwice()
        {
            // m1 is already on bang, while m2 is only on a second chart.
            int st = Type("S" + U()), s = Singer("S" + U(), st), bang = Chart("B" + U()), m1 = Song("M" + U(), s, 0, st), m2 = Song("M" + U(), s, 0, st);
            Entry(m1, bang);
            Entry(m2, Chart("B" + U()));
            Browser b = site.Admin();
            b.Get("ManageMent/Music/Admin_Music.aspx?page=1&sid=" + s);
            b.PostBack("ddlBangList", Tick(b.Html, m1), "on", Tick(b.Html, m2), "on", "ddlBangList", bang.ToString());
            // m1 is not entered a second time.
            Assert.Equal(1, Count("select count(1) from MusicForBang where BangListID=@p0 and MusicID=@p1", bang, m1));
            // m2 is added even though it was already on another chart.
            Assert.Equal(1, Count("select count(1) from MusicForBang where BangListID=@p0 and MusicID=@p1", bang, m2));
        }

        [Fact]
        public void ChartsAreAddedEditedDeletedWithPagesAndSongs()
        {
            string n = "B" + U();
            Browser b = Follow(site.Screen("Music/Admin_BangList.aspx"), "Do_BangList.aspx?a=add");
            b.PostBack("Button2", "txtSubject", n, "cbxIsInTop", "on");
            // Count is used here only to read the chart code as an int.
            int bang = Count("select BangListID from BangList where BangListName=@p0", n), id = Row("BangList", "BangListID", bang);
            Assert.Contains(n, Page("html/bang/" + bang + ".html"));
            int st = Type("S" + U()), s = Singer("S" + U(), st), m1 = Song("M" + U(), s, 0, st), m2 = Song("M" + U(), s, 0, st);
            int e1 = Row("MusicForBang", "MfbID", Entry(m1, bang)), e2 = Row("MusicForBang", "MfbID", Entry(m2, bang));
            b = site.Screen("Music/Admin_BangList.aspx");
            b.PostBack("btnSearch", "txtKW", n);
            // The link carrying b= and the chart code opens the list of songs on that chart.
            Follow(b, "b=" + bang);
            Assert.Contains("共 2 条", b.Html);
            Assert.Contains(n, b.Html);
            Assert.Contains(site.Scalar("select MusicName from Music where MusicID=@p0", m1).ToString(), b.Html);
            // Chart entries are ticked by their ID, not by their code.
            b.PostBack("Button1", Tick(b.Html, e1), "on");
            Assert.Equal(0, Count("select count(1) from MusicForBang where ID=@p0", e1));
            // The entry's delete link carries both the entry ID and the chart code.
            Follow(b, "a=del&id=" + e2 + "&b=" + bang);
            Assert.Equal(0, Count("select count(1) from MusicForBang where BangListID=@p0", bang));
            b.Get("ManageMent/Music/Admin_BangList.aspx?page=1&kw=" + n);
            Follow(b, "a=edit&id=" + id).PostBack("Button2", "txtSubject", n + "e");
            Assert.Contains(n + "e", Page("html/bang/" + bang + ".html"));
            b.Get("ManageMent/Music/Admin_BangList.aspx?page=1&kw=" + n);
            Follow(b, "a=del&id=" + id);
            Assert.Equal(0, Count("select count(1) from BangList where ID=@p0", id));
        }

        [Fact]
        public void StaticPagesAreWrittenForSingersAlbumsAndCharts()
        {
            string n = "H" + U();
            int st = Type("S" + U()), s = Singer(n + "s", st), sp = Album(n + "a", s, st), m = Song(n + "m", s, sp, st), bang = Chart(n + "b");
            Entry(m, bang);
            Browser b = site.Screen("MakeHtml/Set_MakeHtml.aspx");
            // Only the singers in category st are written, and the test's single singer is one of
            // them.
            b.PostBack("Button2", "ddlSingerType", st.ToString());
            Assert.Contains("已生成 1 个歌手页", b.Html);
            Assert.Contains(n + "m", Page("html/singer/" + s + ".html"));
            b = site.Screen("MakeHtml/Make_Special.aspx");
            b.PostBack("Button2", "txtStartID", sp.ToString(), "txtEndID", sp.ToString());
            Assert.Contains("已生成 1 个专辑页", b.Html);
            Assert.Contains(n + "m", Page("html/special/" + sp + ".html"));
            b = site.Screen("MakeHtml/Make_BangDan.aspx");
            b.PostBack("Button2");
            // Make_BangDan writes a page for every chart in the table, so the message shows the
            // table's row count.
            Assert.Contains("已生成 " + Count("select count(1) from BangList") + " 个榜单页", b.Html);
            Assert.Contains(n + "m", Page("html/bang/" + bang + ".html"));
        }

        [Fact] // static pages: start is the upper ID bound, end the lower, pages of txtPageSize until the last
        public void MakeHtmlKeepsTheRangeAndPagesThroughIt()
        {
            // s1, s2, s3 and one more singer are in category st, and another singer is put in a
            // separate category. Codes rise in the order the singers are added.
            int st = Type("S" + U()), s1 = Singer("S" + U(), st), s2 = Singer("S" + U(), st);
            Singer("S" + U(), Type("S" + U()));
            int s3 = Singer("S" + U(), st);
            Singer("S" + U(), st);
            Browser b = site.Screen("MakeHtml/Set_MakeHtml.aspx");
            // The bounds s3 down to s2 cover s2, the singer in the other category, and s3. Only
            // the two in category st are written, one per page of size 1.
            b.PostBack("Button2", "ddlSingerType", st.ToString(), "txtStartID", s3.ToString(), "txtEndID", s2.ToString(), "txtPageSize", "1");
            Assert.Contains("已生成 2 个歌手页", b.Html);
            b = site.Screen("MakeHtml/Make_Special.aspx");
            int a1 = Album("A" + U(), s1, st), a2 = Album("A" + U(), s1, st), a3 = Album("A" + U(), s1, st);
            // From a3 down to a1 covers all three albums, written as a page of two followed by a
            // page of one.
            b.PostBack("Button2", "txtStartID", a3.ToString(), "txtEndID", a1.ToString(), "txtPageSize", "2");
            Assert.Contains("已生成 3 个专辑页", b.Html);
            // With the bounds swapped, so start is below end, no album pages are written.
            b.PostBack("Button2", "txtStartID", a1.ToString(), "txtEndID", a3.ToString());
            Assert.Contains("已生成 0 个专辑页", b.Html);
        }
    }
}
