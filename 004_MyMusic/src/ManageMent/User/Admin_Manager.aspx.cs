/*
 * Shows the Manager table (name, last login time and last login IP) in a paged grid with a name
 * search, keeping the page number and keyword in the query string. The dropdown, the
 * first/previous/next/last buttons and the search box never rebind in place: each one rewrites the
 * current URL through SetQueryString and redirects, and Page_Load renders the resulting GET.
 * function_PageView gets the page rows from the sp_PageView procedure and the totals from a
 * separate COUNT query over the same filter. RowDataBound adds row highlighting and edit and
 * delete links to Do_Manager.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using MyMusic.DBUtility;

namespace MyMusic.ManageMent.User
{
    public partial class Admin_Manager : System.Web.UI.Page
    {
        //当前页面地址
        protected string nowFileName = "";
        /// <summary>
        /// Totals for the current filter, set as out values by function_PageView and read in
        /// Page_Load.
        /// </summary>
        protected int RecordCount;
        protected int PageCount;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Called before the postback test, so every response has the button tooltips and
            // styles.
            PrepareInterface();

            // FilePath excludes the query string, so this link always opens page 1 with no
            // keyword.
            this.nowFileName = Request.FilePath + "?page=1";
            // On postback nothing is loaded here; the event handlers redirect to a new GET.
            if (!this.Page.IsPostBack)
            {
                if (!String.IsNullOrEmpty(Request.QueryString["page"]))
                {
                    //从QueryString中获取页码
                    string strPageIndex = "";
                    strPageIndex = Request.QueryString["page"].ToString();
                    string tablename = "Manager";//表名
                    string FieldKey = "ID";//关键字
                    // int.Parse throws when page is not a number.
                    int PageCurrent = int.Parse(strPageIndex);//当前页数
                    int PageSize = 18;//每页显示数据条数
                    // ID appears twice: column 0 is the row key read in RowDataBound, and column 4
                    // is replaced by the action links.
                    string FieldShow = " ID as '编号',ManagerName as '管理员',LastLogin as '最后登陆',LastIP as '最后登陆IP',ID as '操作'";//数据源显示列
                    string FieldOrder = "ID DESC";//排序字段
                    string Where = " 1=1 ";//条件

                    string kw = "";
                    if (Request.QueryString["kw"] != null)//处理搜索
                    {
                        kw = Request.QueryString["kw"].ToString();
                        this.txtKW.Text = kw;
                        // Matches anywhere in ManagerName. Quotes are doubled before the value
                        // goes into the SQL text, e.g. a'b becomes a''b.
                        Where += string.Format(" AND ManagerName like '%{0}%'", kw.Replace("'", "''"));
                    }

                    DataSet ds = function_PageView(tablename, FieldKey, PageCurrent, PageSize, FieldShow, FieldOrder, Where, out RecordCount, out PageCount);
                    // An out-of-range page returns no rows while records exist. With 20 records at
                    // 18 per page there are 2 pages, so page 4 redirects to page 2, and
                    // Response.End ends this request.
                    if (ds.Tables[0].Rows.Count == 0 && RecordCount != 0)//当前页无数据但总条数不为0
                    {
                        Response.Redirect(SetQueryString(Request.Url.AbsoluteUri, "page", PageCount.ToString()));
                        Response.End();
                    }

                    //为DropDownList 填充数据
                    for (int i = 0; i < PageCount; i++)
                    {
                        ListItem li = new ListItem("第 " + (i + 1).ToString() + "页", (i + 1).ToString());
                        this.ddlPageIndex.Items.Add(li);
                    }
                    // Selects the item by its value string, so the page value must be written
                    // exactly like an item value.
                    this.ddlPageIndex.Text = strPageIndex;//显示当前页

                    if (strPageIndex == "1")//第一页
                    {
                        this.btnFrist.Enabled = false;
                        this.btnPre.Enabled = false;
                    }
                    // Compares with the item count, which is PageCount. A single page meets both
                    // tests, so all four buttons are disabled.
                    if (strPageIndex == this.ddlPageIndex.Items.Count.ToString())//最后一页
                    {
                        this.btnNext.Enabled = false;
                        this.btnEnd.Enabled = false;
                    }
                    // With no records the list is empty, so the last-page test compares against
                    // "0" and does not match page 1; this block disables every control.
                    if (this.RecordCount == 0)//没有任何数据
                    {
                        this.btnFrist.Enabled = false;
                        this.btnPre.Enabled = false;
                        this.btnNext.Enabled = false;
                        this.btnEnd.Enabled = false;
                        this.ddlPageIndex.Enabled = false;
                    }

                    gView.DataSource = ds;
                    gView.DataBind();
                    //没有数据时显示提示
                    if (ds.Tables[0].Rows.Count == 0)
                        lblInfo.Text = "<center><font color='red'><b><br />暂时无数据</b></font></center>";
                    else
                    {
                        lblInfo.Text = "";
                    }
                }
                else//没有页码时跳转到第一页
                {
                    string url = Request.Url.AbsoluteUri;
                    // Appends page=1 to the current URL; any kw already present stays.
                    Response.Redirect(SetQueryString(url, "page", "1"));
                }
            }
        }
        //处理样式问题
        private void PrepareInterface()
        {
            btnFrist.ToolTip = "第一页";
            btnNext.ToolTip = "下一页";
            btnPre.ToolTip = "上一页";
            btnEnd.ToolTip = "最后一页";
            btnPre.CssClass = "btnprePage";
            btnNext.CssClass = "btnnextPage";
        }
        protected void gView_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gView.PageIndex = e.NewPageIndex;
            gView.DataBind();
        }
        protected void gView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header and footer rows report RowIndex -1, so only data rows are changed.
            if (e.Row.RowIndex >= 0)
            {
                //鼠标移动高亮效果
                e.Row.Attributes.Add("onmouseover", "this.oldcolor=this.style.backgroundColor;this.style.backgroundColor='infobackground'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=this.oldcolor");

                string ID = "";
                string webFileName = "Do_Manager.aspx"; //修改页面地址
                // The first ID column; the delete link asks for a browser confirm before going to
                // Do_Manager.aspx?a=del&id=ID.
                ID = e.Row.Cells[0].Text; //编号为第1列
                e.Row.Cells[4].Text = "<a title=\"编辑\" href=\"Do_Manager.aspx?a=edit&id=" + ID + "\">编辑</a>｜"
                                        + "<a title=\"删除\" href=\"javascript:if(confirm('确实要删除?'))location='" + webFileName + "?a=del&id=" + ID + "'\">删除</a>";
            }
        }
        /// <param name="tbname">表名</param>
        /// <param name="FieldKey">关键字段</param>
        /// <param name="PageCurrent">当前页</param>
        /// <param name="PageSize">每页数量</param>
        /// <param name="FieldShow">显示字段</param>
        /// <param name="FieldOrder">排序</param>
        /// <param name="Where">条件</param>
        /// <param name="RecordCount">记录数</param>
        private DataSet function_PageView(
            string tbname,
            string FieldKey,
            int PageCurrent,
            int PageSize,
            string FieldShow,
            string FieldOrder,
            string Where,
            out int RecordCount,
            out int PageCount)
        {
            // Both out values must be assigned first; RecordCount's zero is also what @RecordCount
            // is sent with.
            RecordCount = 0;
            PageCount = 0;
            SqlParameter[] param ={
                                      new SqlParameter("@tbname", SqlDbType.NVarChar),
                                      new SqlParameter("@FieldKey", SqlDbType.NVarChar),
                                      new SqlParameter("@PageCurrent", SqlDbType.Int,4),
                                      new SqlParameter("@PageSize", SqlDbType.Int,4),
                                      new SqlParameter("@FieldShow", SqlDbType.NVarChar),
                                      new SqlParameter("@FieldOrder", SqlDbType.NVarChar),
                                      new SqlParameter("@Where", SqlDbType.NVarChar),
                                      new SqlParameter("@RecordCount", SqlDbType.Int, 4)
                                  };
            param[0].Value = tbname;
            param[1].Value = FieldKey;
            param[2].Value = PageCurrent;
            param[3].Value = PageSize;
            param[4].Value = FieldShow;
            param[5].Value = FieldOrder;
            param[6].Value = Where;
            param[7].Value = RecordCount;

            // Page_Load reads only Tables[0] of this result as the current page's rows.
            DataSet ds = DbHelperSQL.RunProcedure("sp_PageView", param, "sp_PageView");//调用分页存储过程

            //存储过程不返回总记录数和总页数，在此单独获取
            RecordCount = int.Parse(DbHelperSQL.Query("Select Count(1) From " + tbname + " Where " + Where).Tables[0].Rows[0][0].ToString()); //总记录数
            // Rounds up: 19 records at 18 per page give (19 + 17) / 18 = 2 pages, and 0 records
            // give 0.
            PageCount = (RecordCount + PageSize - 1) / PageSize;//总页数

            return ds;
        }
        protected void ddlPageIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The item value is the page number to open.
            string page = ddlPageIndex.Text;
            string url = SetQueryString(Request.Url.AbsoluteUri, "page", page);
            Response.Redirect(url);
        }

        protected void btnFrist_Click(object sender, EventArgs e)
        {
            string url = SetQueryString(Request.Url.AbsoluteUri, "page", "1");
            Response.Redirect(url);
        }
        protected void btnPre_Click(object sender, EventArgs e)
        {
            //上一页
            string strPage = (int.Parse(ddlPageIndex.Text) - 1).ToString();
            string url = SetQueryString(Request.Url.AbsoluteUri, "page", strPage);
            Response.Redirect(url);
        }

        protected void btnNext_Click(object sender, EventArgs e)
        {
            //下一页
            string strPage = (int.Parse(ddlPageIndex.Text) + 1).ToString();
            string url = SetQueryString(Request.Url.AbsoluteUri, "page", strPage);
            Response.Redirect(url);
        }

        protected void btnEnd_Click(object sender, EventArgs e)
        {
            // The item count is PageCount, i.e. the last page.
            string strPage = ddlPageIndex.Items.Count.ToString();
            string url = SetQueryString(Request.Url.AbsoluteUri, "page", strPage);
            Response.Redirect(url);
        }

        /// <summary>
        /// 修改url
        /// </summary>
        public string SetQueryString(string strURL, string strPar, string strNewValue)
        {
            // Matches from the parameter name to the end of the URL. When '&' follows the value,
            // re2 swaps only that value: "x?page=1&kw=b" becomes "x?page=3&kw=b". Otherwise the
            // whole tail is rewritten: "x?kw=b&page=1" becomes "x?kw=b&page=3". A missing
            // parameter is added after '?' or '&'.
            Regex re = new Regex(strPar + "=.*", RegexOptions.IgnoreCase);//查找要修改的参数

            if (re.IsMatch(strURL)) //如果存在该参数
            {
                Regex re2 = new Regex(strPar + "=[^&]+&", RegexOptions.IgnoreCase);  //该参数后面还有其他参数
                if (re2.IsMatch(strURL))
                {
                    return re2.Replace(strURL, strPar + "=" + strNewValue + "&");
                }
                else
                {
                    return re.Replace(strURL, strPar + "=" + strNewValue);
                }
            }
            else//该参数不存在
            {
                if (strURL.IndexOf("?") != -1)//已有其他参数
                {
                    return strURL = strURL + "&" + strPar + "=" + strNewValue;
                }
                else
                {
                    return strURL = strURL + "?" + strPar + "=" + strNewValue;
                }
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // The text is URL-encoded for the query string. The page number is kept, so a search
            // that leaves fewer pages is sent to the last page by Page_Load.
            string url = SetQueryString(Request.Url.AbsoluteUri, "kw", Server.UrlEncode(this.txtKW.Text));
            Response.Redirect(url);
            url = null;
        }

        protected void txtKW_TextChanged(object sender, EventArgs e)
        {
            // Same redirect as the search button, so a postback from the text box also applies the
            // keyword.
            string url = SetQueryString(Request.Url.AbsoluteUri, "kw", Server.UrlEncode(this.txtKW.Text));
            Response.Redirect(url);
            url = null;
        }
    }
}
