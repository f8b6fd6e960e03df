/*
 * Drives the AppServer site through the shared SiteFixture. Pages are fetched with Browser objects
 * that the fixture creates. The music upload handler is posted to directly with HttpClient. The
 * UploadService web service is called through its proxy once its address points at the running
 * site. Assertions then read the files under the site's run directory to check what was stored.
 * The random tag g is mixed into names and file contents, so tests in the shared "Site" collection
 * can tell their own files apart.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace MyMusic.Tests
{
    /// <summary>The AppServer site's pages, music upload handler and image upload service.</summary>
    [Collection("Site")]
    public class AppServerTests
    {
        readonly SiteFixture site;
        /// <summary>
        /// First eight hex characters of a new GUID. xUnit builds a new instance of the class for
        /// each test, so each test gets its own tag.
        /// </summary>
        readonly string g = Guid.NewGuid().ToString("N").Substring(0, 8);
        public AppServerTests(SiteFixture site) { this.site = site; }

        /// <summary>
        /// The AppServer site's folder inside the fixture's run directory. Stored uploads are
        /// looked for under it.
        /// </summary>
        string Root { get { return Path.Combine(site.RunDir, "AppServer"); } }

        [Fact]
        public void DefaultPageOpens()
        {
            Browser b = site.AppServer();
            b.Get("Default.aspx");
            Assert.Equal(HttpStatusCode.OK, b.Status);
            Assert.Contains("<title>AppServer</title>", b.Html);
        }

        [Fact]
        public void GetFileNameAnswersANameMadeOfTheTime()
        {
            string html = site.AppServer().Get("GetFileName.aspx");
            // "&filename=" is 10 characters long, so the digits start at index 10. Their first 14
            // characters are read as a yyyyMMddHHmmss time on the next line.
            Assert.Matches("^&filename=\\d{16,18}$", html);
            DateTime t = DateTime.ParseExact(html.Substring(10, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            // The window from -5 to 60 seconds allows for clock differences and a slow run.
            Assert.InRange((DateTime.Now - t).TotalSeconds, -5, 60);
            Assert.NotEqual(html, site.AppServer().Get("GetFileName.aspx"));   // a second client in the same second gets a name of its own
        }

        [Fact]
        public void UploadFileSavesMusicFilesUnderTheGivenNameAndNoOtherType()
        {
            // Gives "2099", then six random digits, then "1234", which is 14 characters. The six
            // random digits become the folder name checked below.
            string name = "2099" + new Random().Next(100000, 999999) + "1234";
            var form = new MultipartFormDataContent();
            // Sends five parts: three music extensions in mixed case, a text file, and a name that
            // ends in .exe after .mp3. Only the three music files are expected to be stored.
            foreach (string f in new[] { "a.mp3", "b.WMA", "c.rm", "d.txt", "e.mp3.exe" })
                form.Add(new ByteArrayContent(System.Text.Encoding.ASCII.GetBytes(f + g)), "f" + f, f);
            using (HttpClient c = new HttpClient())
            {
                HttpResponseMessage r = c.PostAsync(site.AppServerUrl + "UploadFile.axd?nFileName=" + name, form).Result;
                Assert.Equal("ok", r.Content.ReadAsStringAsync().Result);
            }
            // Substring(4, 6) takes the random digits. For example, "2099" + "123456" + "1234"
            // gives the folder "123456".
            string dir = Path.Combine(Root, "UploadFile", "MusicFile", name.Substring(4, 6));
            // The extension's case is kept as sent. Ordinal order puts ".WMA" first because 'W'
            // (87) sorts before 'm' (109) and 'r' (114). The .txt and .exe parts must not appear.
            Assert.Equal(new[] { name + ".WMA", name + ".mp3", name + ".rm" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal("a.mp3" + g, File.ReadAllText(Path.Combine(dir, name + ".mp3")));
        }

        [Fact]
        public void MonitorAnswersTheCpuUse()
        {
            string html = site.AppServer().Get("Tools/Monitor.aspx");
            // The page body must be nothing but an integer percentage.
            Assert.InRange(int.Parse(html), 0, 100);
        }

        [Fact]
        public void UploadServiceStoresThumbnailsRefusesOtherTypesAndDeletesOnlyInUploadFile()
        {
            // Stores the service address under the WebReference.UploadService setting before the
            // proxy is constructed.
            MyMusic.DBUtility.PubConstant.SetAppSetting("WebReference.UploadService", site.AppServerUrl + "UploadService.asmx");
            var up = new MyMusic.UploadService.UploadService();
            string path = "T" + g;
            foreach (var f in new[] { ImageFormat.Jpeg, ImageFormat.Gif })
            {
                string ext = f == ImageFormat.Jpeg ? ".jpg" : ".gif";
                string res = up.Upload(Image(f), "photo" + ext, path);
                // The answer is the stored path: the folder, an 8-digit group, an 8-to-10-digit
                // group, "_2", then the extension.
                Assert.Matches("^/UploadFile/" + path + "/\\d{8}_\\d{8,10}_2\\" + ext + "$", res);
                Browser b = site.AppServer();
                b.Get(res.Substring(1));
                using (var img = new Bitmap(new MemoryStream(b.Body)))
                    Assert.Equal(new Size(230, 230), img.Size);
                // Exactly one file with this extension is in the folder, so only the thumbnail is
                // kept and the original is not.
                Assert.Single(Directory.GetFiles(Path.Combine(Root, "UploadFile", path), "*" + ext));
            }
            // A .exe name is answered with the service's refusal text instead of a path.
            Assert.Equal("不允许上传此类型文件", up.Upload(new byte[] { 1 }, "photo.exe", path));
            // Takes whichever stored file is listed first. It is deleted next.
            string stored = Directory.GetFiles(Path.Combine(Root, "UploadFile", path))[0];
            Assert.Equal("删除成功。", up.Delete(path, Path.GetFileName(stored)));
            Assert.False(File.Exists(stored));
            // Deleting the same name a second time gives the "does not exist" answer rather than
            // an error.
            Assert.Equal("指定文件不存在。", up.Delete(path, Path.GetFileName(stored)));
            string outside = Path.Combine(Root, "out" + g + ".txt");
            File.WriteAllText(outside, g);
            // A path of ".." would resolve to Root itself. The file there must survive and the
            // answer must be the same "does not exist" text.
            Assert.Equal("指定文件不存在。", up.Delete("..", "out" + g + ".txt"));
            Assert.True(File.Exists(outside));

            // two photos in the same second get names of their own; an upper-case JPG gets its thumbnail; a png is kept as sent
            Assert.NotEqual(up.Upload(Image(ImageFormat.Jpeg), "a.jpg", path), up.Upload(Image(ImageFormat.Jpeg), "b.jpg", path));
            Browser p = site.AppServer();
            p.Get(up.Upload(Image(ImageFormat.Jpeg), "PHOTO.JPG", path).Substring(1));
            using (var img = new Bitmap(new MemoryStream(p.Body)))
                Assert.Equal(new Size(230, 230), img.Size);
            byte[] png = Image(ImageFormat.Png);
            p.Get(up.Upload(png, "photo.png", path).Substring(1));
            // A png is not turned into a thumbnail, so its bytes come back unchanged.
            Assert.Equal(png, p.Body);
        }

        /// <summary>
        /// Encodes a plain red 300x200 bitmap in format f. The upload tests expect a 230x230
        /// thumbnail made from it.
        /// </summary>
        static byte[] Image(ImageFormat f)
        {
            using (var bmp = new Bitmap(300, 200))
            using (var ms = new MemoryStream())
            {
                using (Graphics gr = Graphics.FromImage(bmp)) gr.Clear(Color.Red);
                bmp.Save(ms, f);
                return ms.ToArray();
            }
        }
    }
}
