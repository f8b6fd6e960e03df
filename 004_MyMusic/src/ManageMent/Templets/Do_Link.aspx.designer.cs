namespace MyMusic.ManageMent.Templets
{
    public partial class Do_Link
    {
        protected global::System.Web.UI.WebControls.TextBox txtConsumeID;
        protected global::System.Web.UI.WebControls.TextBox txtSubject;
        protected global::System.Web.UI.WebControls.TextBox txtDomain;
        protected global::System.Web.UI.WebControls.TextBox txtActDAT;
        protected global::System.Web.UI.WebControls.Button Button2;
    }
}
