/*
 * Builds the home page by merging the NVelocity template templets/default/index.html with a
 * PublicData object and the result of SystemInfo.GetSystemInfo, then writes the merged text to the
 * response.
 */
using System;
using System.IO;
using NVelocity;
using NVelocity.App;
using Commons.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MyMusic.DBUtility;
using NVelocity.Context;

namespace MyMusic
{
	/// <summary>
	///_Default 的摘要说明
	/// </summary>
    public class _Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            VelocityEngine velocity = new VelocityEngine();
            ExtendedProperties props = new ExtendedProperties();
            props.AddProperty("resource.loader", "file");
            // The template root is the physical folder of the requested .aspx, so the path passed
            // to GetTemplate is resolved relative to that folder.
            props.AddProperty("file.resource.loader.path", Path.GetDirectoryName(Request.PhysicalPath));
            // Templates are read as gb2312 and written as gb2312, so a template saved in another
            // encoding would render garbled characters.
            props.AddProperty("input.encoding", "gb2312");
            props.AddProperty("output.encoding", "gb2312");
            velocity.Init(props);
            NVelocity.Template vt = velocity.GetTemplate("/templets/default/index.html");//  设置模板主题 

            IContext context = new VelocityContext();
            AppClass.PublicData pd = new AppClass.PublicData();
            // The template refers to these objects by the keys given here, $PublicData and
            // $SystemInfo.
            context.Put("PublicData", pd);
            context.Put("SystemInfo", AppClass.SystemInfo.GetSystemInfo());
            StringWriter writer = new StringWriter();
            vt.Merge(context, writer);
            Response.Write(writer.ToString());
            writer.Dispose();
        }
    }
}
