namespace MyMusic.ManageMent.MakeHtml
{
    public partial class Make_BangDan
    {
        protected global::System.Web.UI.WebControls.Button Button2;
        protected global::System.Web.UI.WebControls.Label lbAdminName;
    }
}
