namespace MyMusic.ManageMent.Music
{
    public partial class Admin_Singer
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox txtKW;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.WebControls.GridView gView;
        protected System.Web.UI.WebControls.Label lblInfo;
        protected System.Web.UI.WebControls.DropDownList ddlPageIndex;
        protected System.Web.UI.WebControls.Button btnFrist;
        protected System.Web.UI.WebControls.Button btnPre;
        protected System.Web.UI.WebControls.Button btnNext;
        protected System.Web.UI.WebControls.Button btnEnd;
        protected System.Web.UI.WebControls.Repeater Repeater1;
    }
}
