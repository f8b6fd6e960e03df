/*
 * Generates static album pages for an ID range. It walks the pages of
 * PublicData.GetSpecialList_Page, calls CreateHtml.MakeSpecial for each album, and then reports
 * how many pages were made.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MyMusic.AppClass;
using MyMusic.Model;
using MyMusic.BLL;
using MyMusic.DBUtility;

namespace MyMusic.ManageMent.MakeHtml
{
    public partial class Make_Special : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        //生成专辑页
        protected void Button2_Click(object sender, EventArgs e)
        {
            PublicData data = new PublicData();
            CreateHtml ch = new CreateHtml();
            // PageCount starts at 1 so the loop runs at least once; each call then resets it
            // through the out parameter, which sets the real bound.
            int nCount = 0, RecordCount, PageCount = 1;
            for (int i = 1; i <= PageCount; i++)
            {
                // Each int.Parse throws FormatException on an empty or non-numeric textbox.
                foreach (MyMusic.Model.Special model in data.GetSpecialList_Page(i, 0, out RecordCount, out PageCount, int.Parse(txtPageSize.Text), int.Parse(txtStartID.Text), int.Parse(txtEndID.Text)))
                {
                    ch.MakeSpecial(model.SpecialID.Value);
                    nCount++;
                }
            }
            lbAdminName.Text = "已生成 " + nCount + " 个专辑页";
        }
    }
}
