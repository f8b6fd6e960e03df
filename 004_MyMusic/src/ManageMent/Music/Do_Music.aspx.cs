/*
 * Admin page for one song: with action "edit", the first load fills the form and Button2 saves the
 * changes. With action "del", the song is deleted on first load and the page redirects by script.
 * Any other action leaves the button with no effect.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common;

namespace MyMusic.ManageMent.Music
{
    public partial class Do_Music : System.Web.UI.Page
    {
        //Admin_Music 的链接传入的是 MusicID
        private int nID;
        private string action;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["a"] != null && Request.QueryString["a"] != "")
            {
                action = Request.QueryString["a"].Trim();
            }
            if (Request.QueryString["id"] != null)
            {
                // Re-read on every request, postbacks included, because page fields do not survive
                // between requests.
                nID = Convert.ToInt32(Request.QueryString["id"].ToString());
            }
            if (!IsPostBack)
            {
                if (action == "edit")
                {
                    BindData();
                }
                if (action == "del")
                {
                    BLL.Music bll = new BLL.Music();
                    bll.DeleteByMusicID(nID);
                    Response.Write("<script>alert('删除成功');window.location.replace('Admin_Music.aspx');</script>");
                }
                Button2.ToolTip = "提交";
            }
        }

        protected void BindData()
        {
            BLL.Music bll = new BLL.Music();
            // GetModelByMusicID gives null for an unknown MusicID, and the next line would then
            // throw.
            Model.Music model = bll.GetModelByMusicID(nID);
            this.txtConsumeID.Text = model.MusicID.ToString();
            this.txtSubject.Text = model.MusicName;
            this.txtPlayUrl.Text = model.PlayUrl;
            this.txtLrcContent.Text = model.LrcContent;
            this.txtTextContent.Text = model.TextContent;
        }

        //修改
        protected void Edit()
        {
            BLL.Music bll = new BLL.Music();
            // The stored song is reloaded and only the name, play URL, lyrics and text are
            // replaced. Its other fields reach Update with their stored values.
            Model.Music model = bll.GetModelByMusicID(nID);
            model.MusicName = Utils.ChkSQL(this.txtSubject.Text.Trim());
            model.PlayUrl = this.txtPlayUrl.Text.Trim();
            model.LrcContent = this.txtLrcContent.Text;
            model.TextContent = this.txtTextContent.Text;
            bll.Update(model);
            Response.Write("<script>alert('修改成功');window.location.replace('Admin_Music.aspx');</script>");
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            if (action == "edit")
                Edit();
        }
    }
}
