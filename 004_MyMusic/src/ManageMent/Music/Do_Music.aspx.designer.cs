namespace MyMusic.ManageMent.Music
{
    public partial class Do_Music
    {
        protected global::System.Web.UI.WebControls.TextBox txtConsumeID;
        protected global::System.Web.UI.WebControls.TextBox txtSubject;
        protected global::System.Web.UI.WebControls.TextBox txtPlayUrl;
        protected global::System.Web.UI.WebControls.TextBox txtLrcContent;
        protected global::System.Web.UI.WebControls.TextBox txtTextContent;
        protected global::System.Web.UI.WebControls.Button Button2;
    }
}
