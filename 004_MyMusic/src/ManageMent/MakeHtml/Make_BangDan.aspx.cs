/*
 * Admin page that regenerates the BangList pages. The button handler loads every BangList record
 * with an always-true filter. It calls CreateHtml.MakeBangList once per record's BangListID and
 * reports how many were made.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MyMusic.AppClass;
using MyMusic.Model;
using MyMusic.BLL;

namespace MyMusic.ManageMent.MakeHtml
{
    public partial class Make_BangDan : System.Web.UI.Page
    {
        /// <summary>
        /// Nothing happens on load; all work is done by the button click.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        //生成全部榜单页
        protected void Button2_Click(object sender, EventArgs e)
        {
            // One CreateHtml instance is reused for every list.
            CreateHtml ch = new CreateHtml();
            List<MyMusic.Model.BangList> list = new MyMusic.BLL.BangList().GetModelList(" 1=1");
            foreach (MyMusic.Model.BangList model in list)
            {
                ch.MakeBangList(model.BangListID.Value);
            }
            // The count shown equals the number of MakeBangList calls made.
            lbAdminName.Text = "已生成 " + list.Count + " 个榜单页";
        }
    }
}
