/*
 * Ajax endpoint that dispatches on the query parameter a. "recom" passes typeid and spid to
 * CommendObj.DoRecommend and writes its result. "gethost" writes the domain of the host with the
 * given hostid. Any other value writes nothing.
 */
using MyMusic.AppClass;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace MyMusic.ManageMent.AjaxAction
{
	/// <summary>
	///Do 的摘要说明
	/// </summary>
    public class Do : System.Web.UI.Page
    {
        string nAction = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            nAction = Utility.GetRequest("a");
            switch (nAction)
            {
                case "recom"://推荐
                    // int.Parse throws if either value is non-numeric, so callers must send both
                    // ids as integers.
                    int typeid = int.Parse(Utility.GetRequest("typeid"));
                    int spid = int.Parse(Utility.GetRequest("spid"));
                    BLL.CommendObj cobj = new BLL.CommendObj();
                    Response.Write(cobj.DoRecommend(typeid, spid));
                    break;
                case "gethost":
                    int hostid = int.Parse(Utility.GetRequest("hostid"));
                    BLL.Host hostBLL = new BLL.Host();
                    // Only the Domain field of the looked-up host is written, as plain text.
                    Response.Write(hostBLL.GetModelByHostID(hostid).Domain);
                    break;
                default: break;
            }
        }
    }
}
