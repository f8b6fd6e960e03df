/*
 * Requests the public pages and the Action handlers over HTTP on the installed site that the
 * "Site" collection shares. Rows are put straight into the tables with site.Exec, without the
 * admin screens. xUnit builds a new instance for each test, so every test gets its own g (eight
 * hex digits) and its own id, and the constructor installs the site first. Singer and Song insert
 * rows with fixed extra columns that the expected JSON and HTML below depend on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace MyMusic.Tests
{
    /// <summary>The public site's pages and handlers, run from their addresses on rows inserted as an import would.</summary>
    [Collection("Site")]
    public class PublicJobTests
    {
        readonly SiteFixture site;
        readonly string g = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Next's upper bound is exclusive, so id lies in 100000..999999999. The seed comes from a
        /// new Guid, so instances made at the same moment still differ.
        /// </summary>
        readonly int id = new Random(Guid.NewGuid().GetHashCode()).Next(100000, 1000000000);
        public PublicJobTests(SiteFixture site) { this.site = site; site.Install(); }

        void Singer(int singerID, string name, int typeID)
        {
            site.Exec("insert into Singer(SingerID,SingerName,SingerTypeID,ShowNum) values(@p0,@p1,@p2,@p3)", singerID, name, typeID, 1000000000);
        }

        void Song(int musicID, string name, int singerID, int language, int hostID = 0, string lrc = "")
        {
            // @p0 fills both MusicID and SpecialID, so a song's album ID equals its own ID.
            // PlayUrl becomes "/m/<name>.mp3", FileName "<name>.mp3", TextContent '' and IsLocal
            // 1.
            site.Exec("insert into Music(MusicID,MusicName,SingerID,SpecialID,Language,HostID,PlayUrl,FileName,LrcContent,TextContent,IsLocal,ShowNum)" +
                " values(@p0,@p1,@p2,@p0,@p3,@p4,@p5,@p6,@p7,'',1,1000000000)", musicID, name, singerID, language, hostID, "/m/" + name + ".mp3", name + ".mp3", lrc);
        }

        [Fact]
        public void HomePageShowsSiteCategoriesChartsSingersAlbumsSongsAndLinks()
        {
            Singer(id, "Singer" + g, 1);   // read anew: charts, recommended albums, links (the other lists are cached from earlier views)
            site.Exec("insert into Special(SpecialID,SpecialName,SingerID,Language) values(@p0,@p1,@p0,1)", id, "Album" + g);
            site.Exec("insert into CommendObj(ObjID,ObjType,Language) values(@p0,2,1)", id);
            Song(id, "Song" + g, id, 1);
            site.Exec("insert into MusicForBang(MusicID,BangListID) values(@p0,1)", id);
            site.Exec("insert into SiteLink(LinkID,SiteName,SiteDomian) values(@p0,@p1,@p2)", id, "Link" + g, "http://l" + g + ".test/");
            string html = site.MyMusic().Get("Default.aspx");
            // part(h) returns the HTML between <h2>h</h2> and the next <h2> or </body>. Singleline
            // lets . span lines, and the lazy match stops at the first end. A missing heading
            // gives "".
            Func<string, string> part = h => Regex.Match(html, "<h2>" + h + "</h2>(.*?)(<h2>|</body>)", RegexOptions.Singleline).Groups[1].Value;
            Assert.Contains("<title>MyMusic</title>", html);
            // The song was put on chart 1, so it must be the first item under that chart's link.
            Assert.Matches("<h3><a href=\"/html/bang/1.html\">新歌TOP500</a></h3>\\s*<ol>\\s*<li>Song" + g + "</li>", part("Charts"));
            Assert.Matches("<h3>华人男歌手</h3>(.|\\s)*<h3>轻音乐</h3>", part("Singers"));
            Assert.Contains("<li>Album" + g + " - Singer" + g + "</li>", part("Recommended albums"));
            Assert.Contains("<a href=\"http://l" + g + ".test/\">Link" + g + "</a>", part("Links"));
        }

        [Fact]
        public void CommentsNewestFirstTenAPageWithLinksToOtherPages()
        {
            Singer(id, "Singer" + g, 3);
            Song(id, "S" + g, id, 2);
            // Twelve type-3 comments on the song, with texts "C<g>-1." to "C<g>-12.", so Contents
            // can read each number back.
            for (int i = 1; i <= 12; i++)
                site.Exec("insert into Comment(CommentID,CommentContent,ObjID,ObjType,IPAdress,CreateDate) values(@p0,@p1,@p2,3,'10.0.0.1',GETDATE())", i, "C" + g + "-" + i + ".", id);
            // Same object ID but type 1; it must not be counted in the 12 nor shown.
            site.Exec("insert into Comment(CommentID,CommentContent,ObjID,ObjType) values(13,'OtherType" + g + "',@p0,1)", id);
            Browser b = site.MyMusic();
            b.Get("Action/GetComment.ashx?id=" + id + "&t=3");
            // Ten to a page: 12 comments make two pages. Page 1 shows 12 down to 3, and page 2
            // shows 2 and 1.
            Assert.Contains("12 comments, page 1 of 2", b.Html);
            Assert.Equal(new[] { "12", "11", "10", "9", "8", "7", "6", "5", "4", "3" }, Contents(b.Html));
            Assert.DoesNotContain("Previous", b.Html);
            // The Next href is HTML-encoded in the page, so it is decoded before it is followed.
            b.Get(HttpUtility.HtmlDecode(Regex.Match(b.Html, "<a href=\"([^\"]*)\">Next</a>").Groups[1].Value));
            Assert.Contains("12 comments, page 2 of 2", b.Html);
            Assert.Equal(new[] { "2", "1" }, Contents(b.Html));
            Assert.DoesNotContain("Next", b.Html);
            Assert.Contains("page=1\">Previous</a>", b.Html);
        }

        string[] Contents(string html)
        {
            // Returns the number from each "C<g>-n." in the order it appears in the page.
            return Array.ConvertAll(Regex.Matches(html, "C" + g + "-(\\d+)\\.").Cast<Match>().ToArray(), m => m.Groups[1].Value);
        }

        [Fact]
        public void RecommendListsNewestSongsInTheLanguageOfSongT()
        {
            // For example, id 123456789 gives 56789 + 1000 = 57789. Any language from 1000 to
            // 100999 will do, so only this test's songs match it.
            int lang = id % 100000 + 1000;
            // The quote in the name checks that the JSON escapes it as \".
            Singer(id, "Sing\"er" + g, 4);
            for (int i = 0; i < 3; i++) Song(id + i, "R" + i + g, id, lang);
            Song(id + 3, "Other" + g, id, lang + 1);
            // t is a song ID whose language picks the list, and n=2 limits it. The two highest IDs
            // in that language, id+2 then id+1, are expected; the lang+1 song is left out. aid
            // carries SingerID id, not the songs' own SpecialIDs.
            string json = site.MyMusic().Get("Action/Recommend.aspx?n=2&t=" + id);
            Assert.Equal("{\n   aid:[" + id + "," + id + "],\n   rid:[" + (id + 2) + "," + (id + 1) + "],\n   trackname:[\"R2" + g + "\",\"R1" + g +
                "\"],\n   artist:[\"Sing\\\"er" + g + "\",\"Sing\\\"er" + g + "\"],\n   singertypeid:[4,4]\n}", json);
            Song(id + 4, "L1" + g, id, 1);
            // With no t, the song just added in language 1 must lead rid. For example, id
            // 123456789 gives n = 789 + 1000 = 1789.
            Assert.Contains("rid:[" + (id + 4) + ",", site.MyMusic().Get("Action/Recommend.aspx?n=" + (id % 1000 + 1000)));
        }

        [Fact]
        public void TestPageShowsTodaysDate()
        {
            // The page's whole answer is today's date as yyyy/MM/dd.
            Assert.Equal(DateTime.Now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture), site.MyMusic().Get("Action/Test.aspx"));
        }

        [Fact]
        public void TrackInfoGivesSongSingerHostDomainAndLyrics()
        {
            site.Exec("insert into Host(HostID,HostIP,Domain,IsUse) values(@p0,'127.0.0.1',@p1,1)", id, "http://h" + g + ".test/");
            Singer(id, "Sing\"er" + g, 2);
            Song(id, "T" + g, id, 3, id, "[00:01]a\r\n[00:02]\"b\"");
            // Expected: the domain comes from the Host row, and slashes are escaped as \/. In
            // LrcContent each \r\n becomes # and each " becomes |. LrcGeci is true because the
            // lyrics are set, and TxtGeci is false because TextContent is ''.
            Assert.Equal("{\n   MusicName:\"T" + g + "\",\n   MusicID:" + id + ",\n   IsLocal:true,\n   SingerID:" + id + ",\n   SingerName:\"Sing\\\"er" + g +
                "\",\n   SingerTypeID:2,\n   SpecialID:" + id + ",\n   Language:3,\n   HostID:" + id + ",\n   HostDomain:\"http:\\/\\/h" + g +
                ".test\\/\",\n   PlayUrl:\"\\/m\\/T" + g + ".mp3\",\n   FileName:\"T" + g + ".mp3\",\n   LrcGeci:true,\n   LrcContent:\"[00:01]a#[00:02]|b|\",\n   TxtGeci:false\n}",
                site.MyMusic().Get("Action/TrcakInfo.ashx?m=" + id));
        }

        [Fact]
        public void VoteCountsOncePerObjectTypeAndAddress()
        {
            Browser b = site.MyMusic();
            // a=1 or a=2 votes for or against. Each answer gives the two counts and their total
            // for that object type.
            Assert.Equal("{v1:1,v2:0,v:1}", b.Get("Action/Vote.aspx?id=" + id + "&t=1&a=1"));
            // A second vote from the same address on the same object and type is not counted.
            Assert.Equal("{v1:1,v2:0,v:1}", b.Get("Action/Vote.aspx?id=" + id + "&t=1&a=2"));
            // The same object under type 2 is counted on its own.
            Assert.Equal("{v1:0,v2:1,v:1}", b.Get("Action/Vote.aspx?id=" + id + "&t=2&a=2"));
            site.Exec("insert into Vote(ObjID,ObjType,IPAdress,Action) values(@p0,1,'10.9.8.7',2)", id);
            // a=0 only reads the counts. It now includes the row from the other address.
            Assert.Equal("{v1:1,v2:1,v:2}", b.Get("Action/Vote.aspx?id=" + id + "&t=1&a=0"));
            // Three rows: the two browser votes that counted plus the inserted one. The repeat and
            // the a=0 read added none.
            Assert.Equal("3", site.Scalar("select count(1) from Vote where ObjID=@p0", id).ToString());
        }

        [Fact]
        public void CleanSessionClearsAdminKeysOrAllAndOpensIndex()
        {
            Browser b = site.Admin();
            Assert.DoesNotContain("未登录", b.Get("ManageMent/SystemInfo.aspx"));
            b.Get("ManageMent/Login.html");
            string code = SiteSteps.ReadCode(site, b);   // a key that is not the admin's
            // With user=admin, only the admin keys go. Admin pages refuse again, while the code
            // read earlier is still returned by TestCode.ashx.
            b.Get("CleanSession.aspx?user=admin");
            Assert.Equal("/index.html", b.Url.AbsolutePath);
            Assert.Contains("Default.aspx", b.Html);
            Assert.Contains("未登录", b.Get("ManageMent/SystemInfo.aspx"));
            Assert.Equal(code, b.Get("TestCode.ashx"));
            // With no user, the whole session is cleared, so the code comes back empty.
            b.Get("CleanSession.aspx");
            Assert.Equal("/index.html", b.Url.AbsolutePath);
            Assert.Equal("", b.Get("TestCode.ashx"));
        }

        [Fact]
        public void ActionsWithoutTheirParametersAnswerErrors()
        {
            Browser b = site.MyMusic();
            // Missing t or id gives "paramters error", spelled as the handler writes it.
            Assert.Equal("paramters error", b.Get("Action/GetComment.ashx?id=" + id));
            Assert.Equal("paramters error", b.Get("Action/GetComment.ashx?t=1"));
            Assert.Equal("error", b.Get("Action/TrcakInfo.ashx"));
            Assert.Equal("error", b.Get("Action/Vote.aspx?id=" + id + "&a=1"));
            // Vote needs both id and t. The final count shows that refused requests store no vote.
            Assert.Equal("error", b.Get("Action/Vote.aspx?t=1&a=1"));
            Assert.Equal("0", site.Scalar("select count(1) from Vote where ObjID=@p0", id).ToString());
        }
    }
}
