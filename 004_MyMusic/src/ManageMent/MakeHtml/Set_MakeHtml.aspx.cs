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
            PageInit();
        }

        /// <summary>
        /// Runs on every load, postbacks included, so the list is rebound each time.
        /// </summary>
        private void PageInit()
        {
            BLL.SingerType bll = new BLL.SingerType();
            List<Model.SingerType> modelList = new List<Model.SingerType>();
            modelList = bll.GetModelList(" 1=1");
            ddlSingerType.DataSource = modelList;
            ddlSingerType.DataTextField = "SingerTypeName";
            ddlSingerType.DataValueField = "SingerTypeID";
            ddlSingerType.DataBind();

            // The placeholder is inserted after DataBind, because binding replaces the items. Its
            // value "0" marks that no category is chosen.
            ListItem item = new ListItem("请选择歌手类型", "0");
            ddlSingerType.Items.Insert(0, item);
        }
    }
}
