namespace MyMusic.ManageMent.Templets
{
    public partial class Admin_Link
    {
        protected global::System.Web.UI.WebControls.TextBox txtKW;
        protected global::System.Web.UI.WebControls.GridView gView;
        protected global::System.Web.UI.WebControls.Label lblInfo;
        protected global::System.Web.UI.WebControls.DropDownList ddlPageIndex;
        protected global::System.Web.UI.WebControls.Button btnFrist;
        protected global::System.Web.UI.WebControls.Button btnPre;
        protected global::System.Web.UI.WebControls.Button btnNext;
        protected global::System.Web.UI.WebControls.Button btnEnd;
    }
}
