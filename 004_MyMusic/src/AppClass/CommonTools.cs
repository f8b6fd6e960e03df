/*
 * Declares CommonTools, an empty public class whose only constructor does nothing.
 */
using System.Data.SqlClient;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace MyMusic.AppClass
{
    #region CommonTools
    public  class CommonTools
    {
        public CommonTools()
        {
           
        }
    }
    #endregion
}
