namespace MyMusic.ManageMent.Music
{
    public partial class Do_SingerType
    {
        protected global::System.Web.UI.WebControls.TextBox txtConsumeID;
        protected global::System.Web.UI.WebControls.TextBox txtSubject;
        protected global::System.Web.UI.WebControls.TextBox txtSortCode;
        protected global::System.Web.UI.WebControls.TextBox txtActDAT;
        protected global::System.Web.UI.WebControls.Button Button2;
    }
}
