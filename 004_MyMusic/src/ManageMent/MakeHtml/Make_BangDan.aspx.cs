using System;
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
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
