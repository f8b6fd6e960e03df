namespace MyMusic.ManageMent.User
{
    public partial class Do_Manager
    {
        protected global::System.Web.UI.WebControls.TextBox txtConsumeID;
        protected global::System.Web.UI.WebControls.TextBox txtSubject;
        protected global::System.Web.UI.WebControls.TextBox txtPass;
        protected global::System.Web.UI.WebControls.TextBox txtActDAT;
        protected global::System.Web.UI.WebControls.Button Button2;
    }
}
