/*
 * Handles a vote request read from the id, t and a request values. When id and t are both nonzero
 * it may first record a vote for the client address, then writes the object's two vote totals and
 * their sum as a brace-wrapped text; otherwise it writes "error". A nonzero a records a vote,
 * while a zero or missing a only reads the totals.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using MyMusic.AppClass;
namespace MyMusic.Action
{
    public partial class Vote : System.Web.UI.Page
    {

        /// <summary>
        /// ASP.NET builds a new page instance for each request, so this BLL object and the model
        /// are never shared between requests; only voteLock is.
        /// </summary>
        MyMusic.BLL.Vote vBll = new MyMusic.BLL.Vote();
        MyMusic.Model.Vote vModel = new Model.Vote();
        /// <summary>
        /// Static, so one lock object covers every page instance in the application process.
        /// </summary>
        static readonly object voteLock = new object();
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing value leaves its variable at 0, while a value that is not an integer makes
            // int.Parse throw FormatException.
            int nObjID = 0;
            int nObjType = 0;
            int nAction = 0;
            string strIP =Common.Utils.GetRealIP();
            if (Utility.GetRequest("id") != "")
                nObjID = int.Parse(Utility.GetRequest("id"));
            if (Utility.GetRequest("t") != "")
                nObjType = int.Parse(Utility.GetRequest("t"));
            if (Utility.GetRequest("a") != "")
                nAction = int.Parse(Utility.GetRequest("a"));
            if (nObjID != 0 && nObjType != 0)
            {
                if (nAction != 0)
                {
                    // One vote per object, type and client address. A repeat request skips the
                    // insert but still returns the totals; the lock keeps two requests at once
                    // from both inserting.
                    lock (voteLock)
                    {
                        if (!vBll.Exists(nObjID, nObjType, strIP))
                        {
                            vModel.ObjID = nObjID;
                            vModel.ObjType = nObjType;
                            vModel.IPAdress = strIP;
                            vModel.CreateDate = DateTime.Now;
                            vModel.Action = nAction;
                            vBll.Add(vModel);
                        }
                    }
                }
                // The first two entries of GetVote's result are read as the two counts; for counts
                // 3 and 5 the response is {v1:3,v2:5,v:8}.
                int[] voteCounts = vBll.GetVote(nObjID, nObjType);
                StringBuilder strRet = new StringBuilder();
                strRet.Append("{");
                strRet.Append("v1:" + voteCounts[0] + ",");
                strRet.Append("v2:" + voteCounts[1] + ",");
                strRet.Append("v:" + (voteCounts[0] + voteCounts[1]));
                strRet.Append("}");
                Response.Write(strRet.ToString());
            }
            else
            {
                Response.Write("error");
            }
        }
    }
}
