/*
 * Shows a paged admin list of charts from the BangList table, with a name search, per-row edit and
 * delete links, and first, previous, next and last navigation. Paging and search state lives in
 * the query string. Every button, the page dropdown and the search box rewrite "page" or "kw" with
 * SetQueryString and redirect. Page_Load reads them back on the next GET, fetches the rows through
 * function_PageView and binds the grid. A request without "page" is first redirected to page 1.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MyMusic.DBUtility;
using System.Data.SqlClient;

using Common;

namespace MyMusic.ManageMent.Music
{
    public partial class Admin_BangList : System.Web.UI.Page
    {
        protected string nowFileName = "";
        /// <summary>
        /// Filled by function_PageView through its out parameters. They stay 0 on postbacks,
        /// because the query only runs when the request is not a postback.
        /// </summary>
        protected int RecordCount = 0; //总记录
        protected int PageCount = 0; //总页数

        protected void Page_Load(object sender, EventArgs e)
        {
            PrepareInterface();
            nowFileName = Request.FilePath + "?page=1"; //页面文件名 
            if (!Page.IsPostBack)
            {
                if (!string.IsNullOrEmpty(Request.QueryString["page"]))
                {
                    #region

                    string pageIndex = "";
                    pageIndex = Request.QueryString["page"].ToString();
                    string tbname = "BangList"; //表名
                    string FieldKey = "ID"; //主键
                    // int.Parse throws on a non-numeric page value. A page number past the last
                    // page is handled after the query below.
                    int PageCurrent = int.Parse(pageIndex); //当前页
                    int PageSize = 18; //每页输出
                    string FieldShow = " ID as '编号',BangListName as '榜单名称',BangListID as '榜单ID',InTop as '是否固定',CreateDate as '创建日期',ID as '操作'"; //显示列(*显示全部列) 
                    string FieldOrder = "ID DESC"; //排序字段
                    // Each filter is appended with AND, so the base "1=1" keeps the clause valid
                    // when no keyword is given. The same text is reused by the COUNT query in
                    // function_PageView.
                    string Where = " 1=1 "; //查询条件,(注意: 不要加 where)
                    #region 搜索
                    //搜索
                    string KW = "";
                    if (Request.QueryString["kw"] != null)
                    {
                        KW = Request.QueryString["kw"].ToString();
                        this.txtKW.Text = KW;
                        // Doubling single quotes keeps a quote typed in the keyword inside the
                        // LIKE string literal. The keyword arrives URL-encoded from
                        // btnSearch_Click, and QueryString hands it back decoded.
                        Where += string.Format(" AND BangListName like '%{0}%'", KW.Replace("'", "''"));
                    }

                    #endregion
                    DataSet ds = function_PageView(tbname, FieldKey, PageCurrent, PageSize, FieldShow, FieldOrder, Where, out RecordCount, out PageCount);
                    // A page number past the end returns no rows but a non-zero total, so the
                    // browser is sent to the last page, with kw kept.
                    if (ds.Tables[0].Rows.Count == 0 && RecordCount != 0)
                    {
                        Response.Redirect(SetQueryString(Request.Url.AbsoluteUri, "page", PageCount.ToString()));
                        Response.End();
                    }
                    // One dropdown item per page, valued "1" to PageCount, so the item count
                    // doubles as the last page number for btnEnd_Click and the last-page check
                    // below. For example, 40 charts at 18 per page give 3 items.
                    for (int i = 0; i < PageCount; i++)
                    {
                        ListItem myitem = new ListItem("第 " + (i + 1).ToString() + "页", (i + 1).ToString());
                        ddlPageIndex.Items.Add(myitem);
                    }
                    ddlPageIndex.Text = pageIndex;
                    // The first-page and last-page checks are independent, so a list that fits on
                    // one page disables all four buttons.
                    if (pageIndex == "1") //第一页
                    {
                        btnFrist.Enabled = false;
                        btnPre.Enabled = false;
                    }
                    if (pageIndex == ddlPageIndex.Items.Count.ToString()) //最后一页
                    {
                        btnNext.Enabled = false;
                        btnEnd.Enabled = false;
                    }
                    // With no records PageCount is 0 and the dropdown stays empty, so all
                    // navigation is switched off.
                    if (RecordCount == 0) //无记录 
                    {
                        btnFrist.Enabled = false;
                        btnPre.Enabled = false;
                        btnNext.Enabled = false;
                        btnEnd.Enabled = false;
                        ddlPageIndex.Enabled = false;
                    }
                    // gView_RowDataBound runs for each row during this DataBind and rewrites the
                    // cells.
                    gView.DataSource = ds;
                    gView.DataBind();
                    if (ds.Tables[0].Rows.Count == 0)
                        lblInfo.Text = "<center><font color='red'><b><br />暂时无数据</b></font></center>";
                    else
                    {
                        lblInfo.Text = "";
                    }
                    #endregion
                }
                else
                {
                    string url = Request.Url.AbsoluteUri;
                    // Every listing therefore goes through the paged branch above on the follow-up
                    // request.
                    Response.Redirect(SetQueryString(url, "page", "1")); //指定包含使用的一级页数，可以修改为你需要默认的路径跳转页 

                }
            }
        }

        /// <summary>
        /// Runs on every request, postbacks included, so the buttons always carry their tooltips
        /// and styles.
        /// </summary>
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
        /// <summary>
        /// Cells 1 to 6 hold the six FieldShow columns in order: ID, name, BangListID, InTop,
        /// CreateDate, and a second ID that becomes the action links.
        /// </summary>
        protected void gView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
            {

                // Hiding the cell does not clear its Text, so the ID is still read below for the
                // checkbox and the links.
                e.Row.Cells[1].Visible = false;//在绑定数据之前隐藏列
            }
            // Header rows have a RowIndex of -1, so only data rows get the checkbox text, links
            // and hover script.
            if (e.Row.RowIndex >= 0)
            {
                CheckBox ck1 = (CheckBox)e.Row.FindControl("CheckBox1");
                // The checkbox carries the record ID as its text, so a checked row can be mapped
                // back to its record.
                ck1.Text = e.Row.Cells[1].Text;
                if (e.Row.Cells[2].Text != "")
                {
                    // The chart name links to its track list, keyed by BangListID from cell 3.
                    e.Row.Cells[2].Text = "<a href=\"Admin_BangList_Music.aspx?page=1&b=" + e.Row.Cells[3].Text + "\">" + e.Row.Cells[2].Text + "</a>";
                }

                string ID = "";
                string strFile = "Do_BangList.aspx";
                ID = e.Row.Cells[1].Text;


                // On mouseover the row's current background is stored on the element, and on
                // mouseout it is restored.
                e.Row.Attributes.Add("onmouseover", "this.oldcolor=this.style.backgroundColor;this.style.backgroundColor='infobackground'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=this.oldcolor");
                // Cell 6 is replaced with an edit link and a delete link. The delete link asks for
                // confirmation in the browser before it navigates to Do_BangList.aspx with a=del.
                e.Row.Cells[6].Text = "<a title=\"编辑\" href=\"Do_BangList.aspx?a=edit&id=" + ID + "\">编辑</a>｜" +
                  "<a title=\"删除\" href=\"javascript:if(confirm('确实要删除?'))location='" + strFile + "?a=del&id=" + ID + "'\">删除</a>";
            }
        }

        #region function_PageView 分页的参数存储过程
        /// <summary>
        /// 分页的参数存储过程
        /// </summary>
        /// <param name="tbname">表名</param>
        /// <param name="FieldKey">主键</param>
        /// <param name="PageCurrent">当前页</param>
        /// <param name="PageSize">每页绑定的记录数</param>
        /// <param name="FieldShow">要显示的列*代表全部，也可以用列名：123,name,email</param>
        /// <param name="FieldOrder">排序字段,带ASC或DESC</param>
        /// <param name="Where">Where后的条件(不带where)</param>
        /// <param name="RecordCount">返回记录数</param>	
        /// <param name="PageCount">返回页数</param>	
        /// <returns></returns>
        private DataSet function_PageView(string tbname, string FieldKey, int PageCurrent, int PageSize, string FieldShow, string FieldOrder, string Where, out int RecordCount, out int PageCount)
        {
            // The rows come from the generic sp_PageView procedure. The total is then taken from a
            // separate COUNT query built from the same table name and Where text. @RecordCount is
            // only sent in, as 0.
            RecordCount = 0;
            PageCount = 0;
            SqlParameter[] prams = {
					new SqlParameter("@tbname", SqlDbType.NVarChar) ,
					new SqlParameter("@FieldKey", SqlDbType.NVarChar) ,
					new SqlParameter("@PageCurrent", SqlDbType.Int,4)  ,
					new SqlParameter("@PageSize", SqlDbType.Int,4),
					new SqlParameter("@FieldShow", SqlDbType.NVarChar) , 	
                    new SqlParameter("@FieldOrder", SqlDbType.NVarChar) ,
					new SqlParameter("@Where", SqlDbType.NVarChar),
					new SqlParameter("@RecordCount", SqlDbType.Int,4)	};
            prams[0].Value = tbname;
            prams[1].Value = FieldKey;
            prams[2].Value = PageCurrent;
            prams[3].Value = PageSize;
            prams[4].Value = FieldShow;
            prams[5].Value = FieldOrder;
            prams[6].Value = Where;
            prams[7].Value = RecordCount;


            // Callers read the page's rows from Tables[0] of this DataSet.
            DataSet ds = DbHelperSQL.RunProcedure("sp_PageView", prams, "sp_PageView");
            RecordCount = int.Parse(DbHelperSQL.Query("Select Count(1) From " + tbname + " Where " + Where + "").Tables[0].Rows[0][0].ToString());
            // This is ceiling division. 37 rows at 18 per page give (37 + 17) / 18 = 3 pages, 36
            // rows give 2, and 0 rows give 0, which Page_Load treats as the no-data case.
            PageCount = (RecordCount + PageSize - 1) / PageSize;
            return ds;
        }

        /// <summary>
        /// No navigation handler rebinds the grid itself. Each builds a new URL and redirects, so
        /// Page_Load does the work on a fresh GET.
        /// </summary>
        protected void ddlPageIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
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
            // Previous and next are computed from the dropdown's selected page number, which
            // Page_Load set to the requested page.
            string page = (int.Parse(ddlPageIndex.Text) - 1).ToString();

            string url = SetQueryString(Request.Url.AbsoluteUri, "page", page);
            Response.Redirect(url);
        }
        protected void btnNext_Click(object sender, EventArgs e)
        {
            string page = (int.Parse(ddlPageIndex.Text) + 1).ToString();

            string url = SetQueryString(Request.Url.AbsoluteUri, "page", page);
            Response.Redirect(url);
        }
        protected void btnEnd_Click(object sender, EventArgs e)
        {
            // The dropdown has one item per page, so its count is the last page number.
            string page = ddlPageIndex.Items.Count.ToString();

            string url = SetQueryString(Request.Url.AbsoluteUri, "page", page);
            Response.Redirect(url);
        }

        #endregion function_PageView

        #region SetQueryString 替换URL参数
        /// <summary>
        /// 替换URL 参数
        /// </summary>
        /// <param name="strURL">URL</param>
        /// <param name="strPar">参数名</param>
        /// <param name="strNewValue">新参数值</param>
        /// <returns></returns>
        public string SetQueryString(string strURL, string strPar, string strNewValue)
        {
            string strReturn = "";

            // This pattern only tests whether the parameter name followed by "=" appears anywhere
            // in the URL. Its match runs from there to the end.
            System.Text.RegularExpressions.Regex RegexObj = new System.Text.RegularExpressions.Regex(strPar + "=.*", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            if (RegexObj.IsMatch(strURL))
            {
                System.Text.RegularExpressions.Regex RegexObj2 = new System.Text.RegularExpressions.Regex(strPar + "=[^&]+&", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // If the value is followed by an ampersand, only that pair is replaced. For
                // example, x.aspx?page=2&kw=a with page set to 3 becomes x.aspx?page=3&kw=a.
                if (RegexObj2.IsMatch(strURL))
                {
                    strReturn = RegexObj2.Replace(strURL, strPar + "=" + strNewValue + "&");
                }
                else
                {
                    // Otherwise the parameter is the last one, and everything from its name onward
                    // is replaced. For example, x.aspx?kw=a&page=2 becomes x.aspx?kw=a&page=3.
                    strReturn = RegexObj.Replace(strURL, strPar + "=" + strNewValue);
                }
            }
            else
            {
                // An absent parameter is appended with "&" when the URL already has a query
                // string, and with "?" otherwise.
                if (strURL.IndexOf("?") != -1)
                {
                    strURL = strURL + "&" + strPar + "=" + strNewValue;
                }
                else
                {
                    strURL = strURL + "?" + strPar + "=" + strNewValue;
                }
                strReturn = strURL;
            }

            return strReturn;
        }

        #endregion SetQueryString 替换URL参数

        #region 搜索
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // The keyword is URL-encoded before it enters the query string, and the current page
            // number is kept. If the filtered list is shorter, Page_Load's past-end check sends
            // the browser to its last page.
            string url = SetQueryString(Request.Url.AbsoluteUri, "kw", Server.UrlEncode(this.txtKW.Text));
            Response.Redirect(url);
        }

        protected void txtKW_TextChanged(object sender, EventArgs e)
        {
            // Performs the same redirect as btnSearch_Click when the text box raises its change
            // event.
            string url = SetQueryString(Request.Url.AbsoluteUri, "kw", Server.UrlEncode(this.txtKW.Text));
            Response.Redirect(url);
        }

        #endregion
    }
}
