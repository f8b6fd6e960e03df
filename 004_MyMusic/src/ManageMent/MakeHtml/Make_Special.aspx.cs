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
    }
}
