/*
 * Builds static singer pages in bulk from an admin form. On first load the singer-type dropdown is
 * filled and given a leading placeholder item whose value is "0". Button2_Click then pages through
 * the singers that match the chosen type, page size and ID range. It hands each SingerID to
 * CreateHtml.MakeSinger and reports how many pages it made.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

namespace MyMusic.ManageMent.MakeHtml
{
    public partial class Set_MakeHtml : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack) PageInit();
        }

        private void PageInit()
        {
            BLL.SingerType bll = new BLL.SingerType();
            List<Model.SingerType> modelList = bll.GetModelList(" 1=1");
            ddlSingerType.DataSource = modelList;
            ddlSingerType.DataTextField = "SingerTypeName";
            ddlSingerType.DataValueField = "SingerTypeID";
            ddlSingerType.DataBind();

            // The placeholder goes in after DataBind, so binding does not drop it.
            ListItem item = new ListItem("请选择歌手类型", "0");
            ddlSingerType.Items.Insert(0, item);
        }

        //生成歌手页
        protected void Button2_Click(object sender, EventArgs e)
        {
            AppClass.PublicData data = new AppClass.PublicData();
            AppClass.CreateHtml ch = new AppClass.CreateHtml();
            // PageCount starts at 1 so the loop runs at least once. The first GetSingerList_Page
            // call overwrites it through its out parameter, and the for condition then uses the
            // real page count. A non-numeric page size or ID text makes int.Parse throw before any
            // page is built.
            int nCount = 0, RecordCount, PageCount = 1;
            for (int i = 1; i <= PageCount; i++)
            {
                foreach (Model.Singer model in data.GetSingerList_Page(i, int.Parse(ddlSingerType.SelectedValue), out RecordCount, out PageCount, int.Parse(txtPageSize.Text), int.Parse(txtStartID.Text), int.Parse(txtEndID.Text)))
                {
                    ch.MakeSinger(model.SingerID.Value);
                    nCount++;
                }
            }
            lbAdminName.Text = "已生成 " + nCount + " 个歌手页";
        }
    }
}
