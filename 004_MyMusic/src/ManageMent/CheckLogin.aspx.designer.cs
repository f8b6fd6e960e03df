namespace MyMusic.ManageMent
{
    public partial class CheckLogin
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
