/*
 * Writes static pages for a BangList, Singer or Special record. Each public method loads its
 * record through the BLL layer, returns silently when nothing is found, and puts the record into a
 * new Velocity context under a fixed name. Make then adds PublicData and SystemInfo, merges the
 * same-named template from the current SiteStyle folder, and writes the result as UTF-8 under
 * /html. It needs a current HttpContext for MapPath.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using NVelocity;
using NVelocity.Context;

namespace MyMusic.AppClass
{
    /// <summary>
    /// 用当前风格的模板生成静态页: /html/bang/{BangListID}.html, /html/singer/{SingerID}.html, /html/special/{SpecialID}.html
    /// </summary>
    public class CreateHtml
    {
        /// <summary>
        /// 生成榜单页(模板 bang.html)
        /// </summary>
        public void MakeBangList(int nBangListID)
        {
            // The id is appended to the filter text, and only the first matching row is rendered.
            List<MyMusic.Model.BangList> list = new MyMusic.BLL.BangList().GetModelList(" BangListID=" + nBangListID);
            if (list.Count == 0) return;
            IContext context = new VelocityContext();
            context.Put("BangList", list[0]);
            Make(context, "bang.html", "/html/bang/" + nBangListID + ".html");
        }

        /// <summary>
        /// 生成歌手页(模板 singer.html)
        /// </summary>
        public void MakeSinger(int nSingerID)
        {
            MyMusic.Model.Singer model = new MyMusic.BLL.Singer().GetModelBySingerID(nSingerID);
            if (model == null) return;
            IContext context = new VelocityContext();
            context.Put("Singer", model);
            Make(context, "singer.html", "/html/singer/" + nSingerID + ".html");
        }

        /// <summary>
        /// 生成专辑页(模板 special.html)
        /// </summary>
        public void MakeSpecial(int nSpecialID)
        {
            MyMusic.Model.Special model = new MyMusic.BLL.Special().GetModelBySpecialID(nSpecialID);
            if (model == null) return;
            IContext context = new VelocityContext();
            context.Put("Special", model);
            Make(context, "special.html", "/html/special/" + nSpecialID + ".html");
        }

        private void Make(IContext context, string templet, string file)
        {
            SystemInfo info = SystemInfo.GetSystemInfo();
            context.Put("PublicData", new PublicData());
            context.Put("SystemInfo", info);
            string html = Utility.TempMerge(context, "/templets/" + info.SiteStyle + "/" + templet);
            string path = HttpContext.Current.Server.MapPath(file);
            // CreateDirectory does nothing when the folder already exists, and WriteAllText
            // overwrites, so making a page again replaces the old file.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, html, Encoding.UTF8);
        }
    }
}
