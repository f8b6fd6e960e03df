namespace MyMusic.ManageMent.Music
{
    public partial class Admin_BangList
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtKW;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.GridView gView;
        protected global::System.Web.UI.WebControls.Label lblInfo;
        protected global::System.Web.UI.WebControls.DropDownList ddlPageIndex;
        protected global::System.Web.UI.WebControls.Button btnFrist;
        protected global::System.Web.UI.WebControls.Button btnPre;
        protected global::System.Web.UI.WebControls.Button btnNext;
        protected global::System.Web.UI.WebControls.Button btnEnd;
    }
}
