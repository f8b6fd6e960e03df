namespace MyMusic.ManageMent.Music
{
    public partial class Do_Special
    {
        protected global::System.Web.UI.WebControls.TextBox txtConsumeID;
        protected global::System.Web.UI.WebControls.TextBox txtSubject;
        protected global::System.Web.UI.WebControls.TextBox txtIssue;
        protected global::System.Web.UI.WebControls.TextBox txtSpecialStyle;
        protected global::System.Web.UI.WebControls.TextBox txtRemark;
        protected global::System.Web.UI.WebControls.Button Button2;
    }
}
