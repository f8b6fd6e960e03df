/*
 * Renders one page of comments for an object as HTML. The object id, object type and page number
 * come from the request; GetData fetches ten comments newest first through the shared paging
 * helper, and the result is merged with site data into the comment template. The paging helper
 * sets RecordCount and PageCount through out parameters, so GetData must run before those two
 * values are put into the context.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Collections.Generic;
using NVelocity;
using MyMusic;
using Common;
using MyMusic.Model;
using MyMusic.AppClass;

namespace MyMusic.Action
{
    public partial class GetComment : System.Web.UI.Page
    {
        /// <summary>
        /// Zero means the parameter was not supplied; the comment query only runs when both id and
        /// type are non-zero.
        /// </summary>
        public int nObjID = 0;
        public int nObjType = 0;
        private NVelocity.Context.IContext context = new VelocityContext();
        public int nPageNo = 1;
        public int RecordCount = 0;
        public int PageCount = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Utility.GetRequest("id") != "") nObjID = int.Parse(Utility.GetRequest("id"));
            if (Utility.GetRequest("t") != "") nObjType = int.Parse(Utility.GetRequest("t"));
            // The page stays 1 when "page" is missing; a non-numeric value makes int.Parse throw.
            if (Utility.GetRequest("page") != "") nPageNo = int.Parse(Utility.GetRequest("page"));
            context.Put("PublicData", new PublicData());
            context.Put("SystemInfo", SystemInfo.GetSystemInfo());
            context.Put("Tool", new Utility());
            context.Put("CurrPageNo", nPageNo);
            // Keep this equal to PageSize in GetData so the template's paging agrees with the rows
            // returned.
            context.Put("PageSize", 10);
            if (nObjID != 0 && nObjType != 0)
            {
                List<Comment> cList = GetData();
                context.Put("CommentList", cList);
                context.Put("RecordCount", RecordCount);
                context.Put("PageCount", PageCount);
                Response.Write(Utility.TempMerge(context, "/Common/comment.html"));
            }
            else
            {
                Response.Write("paramters error");
            }
        }


        /// <summary>
        /// Filters on ObjID and ObjType, orders by ID descending, and asks the helper for page
        /// nPageNo at ten rows per page.
        /// </summary>
        private List<Comment> GetData()
        {
            MyMusic.BLL.Comment bll = new BLL.Comment();
            string tbname = "Comment";
            string FieldKey = "ID";
            int PageCurrent = nPageNo;
            int PageSize = 10;
            string FieldShow = " ID,CommentID,CommentContent,ObjID,ObjType,IPAdress,CreateDate";
            string FieldOrder = "ID DESC";
            string Where = " 1=1 ";
            // Both values are ints, so only digits are formatted into the where text.
            Where += string.Format(" AND ObjID={0} AND ObjType={1}",nObjID,nObjType);
            
            DataSet ds = Utility.function_PageView(tbname, FieldKey, PageCurrent, PageSize, FieldShow, FieldOrder, Where, out RecordCount, out PageCount);
           
            return bll.ToList(ds);
        }


    }
}
