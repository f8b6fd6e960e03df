/*
 * Lists site links in a paged grid with keyword search. Page number and keyword travel in the
 * query string: each navigation control rewrites the current URL with SetQueryString and
 * redirects. The first, non-postback load reads them back, queries one page of 18 rows, fills the
 * page drop-down and enables or disables the navigation buttons. A request without "page" is sent
 * to page 1, and a page past the end is sent to the last page. Each grid row gets hover colouring
 * and edit/delete links to Do_Link.aspx.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using MyMusic.DBUtility;
using MyMusic.BLL;

namespace MyMusic.ManageMent.Templets
{
    /// <summary>
    /// 列表界面基本代码
    /// </summary>
    public partial class Admin_Link : System.Web.UI.Page
    {
        /// <summary>
        /// Set through function_PageView's out parameters; PageCount sizes the page drop-down.
        /// </summary>
        protected int RecordCount;
        protected int PageCount;

        protected void Page_Load(object sender, EventArgs e)
        {
            PrepareInterface();
            nowFileName = Request.FilePath + "?page=1";
            if (!this.Page.IsPostBack)
            {
                string strPageNumber = "";
                string tbname = "SiteLink";//数据表
                string FieldKey = "ID";//主键
                int PageCurrent = 1;//当前页码
                int PageSize = 18;//每页显示数量
                // The aliases become the grid headers. ID is selected twice: column 0 supplies the
                // id text, and column 5 is replaced with action links in gView_RowDataBound.
                string FieldShow = " ID as '编号',LinkID as '链接ID',SiteDomian as '网站地址',SiteName as '网站名称',CreateDate as '添加日期',ID as '操作'";//选择要查询显示的字段
                string FieldOrder = "ID DESC";//排序
                string condition = " 1=1 ";//条件
                string kw = "";

                if (!string.IsNullOrEmpty(Request.QueryString["page"]))// 如果无参数，将自动跳转至第一页
                {
                    // 页码
                    strPageNumber = Request.QueryString["page"].ToString();
                    if (Request.QueryString["kw"] != null)
                    {
                        kw = Request.QueryString["kw"].ToString();
                        txtKW.Text = kw;
                        // Single quotes are doubled so that a quote in the keyword stays inside
                        // the like literal.
                        condition += string.Format(" AND SiteName like '%{0}%'", kw.Replace("'", "''"));
                    }
                    // A non-numeric "page" makes int.Parse throw.
                    PageCurrent = int.Parse(strPageNumber);
                    DataSet ds = function_PageView(tbname, FieldKey, PageCurrent, PageSize, FieldShow, FieldOrder, condition, out RecordCount, out PageCount);

                    // Example: 25 records give PageCount 2, so a request for page 5 returns no
                    // rows and redirects to page 2. With 0 records there is no redirect, and the
                    // empty message is shown instead.
                    if (ds.Tables[0].Rows.Count == 0 && RecordCount != 0)// 页码超出范围时跳到最后一页
                    {
                        Response.Redirect(SetQueryString(Request.Url.AbsoluteUri, "page", PageCount.ToString()));
                        Response.End();
                    }
                    // One item per page: the text reads "第 n页" and the value is n.
                    for (int i = 0; i < PageCount; i++)// 填充页码下拉框
                    {
                        ListItem li = new ListItem("第 " + (i + 1).ToString() + "页", (i + 1).ToString());
                        ddlPageIndex.Items.Add(li);
                    }
                    ddlPageIndex.Text = strPageNumber;// 当前页码显示在下拉框中
                    if (strPageNumber == "1")// 首页 禁用首页 上一页按钮
                    {
                        btnFrist.Enabled = false;
                        btnPre.Enabled = false;
                    }
                    // Items.Count equals PageCount, so a match means this is the last page.
                    if (strPageNumber == ddlPageIndex.Items.Count.ToString())// 尾页 禁用尾页 下一页按钮
                    {
                        btnNext.Enabled = false;
                        btnEnd.Enabled = false;
                    }

                    // When nothing matches, the drop-down is empty and every navigation control is
                    // switched off.
                    if (RecordCount == 0)// 没有找到任何记录，所有连接按钮禁用
                    {
                        btnFrist.Enabled = false;
                        btnPre.Enabled = false;
                        btnNext.Enabled = false;
                        btnEnd.Enabled = false;
                        ddlPageIndex.Enabled = false;
                    }

                    gView.DataSource = ds;
                    gView.DataBind();

                    if (ds.Tables[0].Rows.Count == 0) //lblInfo 显示无信息提示
                        lblInfo.Text = "<center><font color='red'><b><br />暂时无数据</b></font></center>";
                    else
                    {
                        lblInfo.Text = "";
                    }
                }
                else
                {
                    string newURL = Request.Url.AbsoluteUri;
                    Response.Redirect(SetQueryString(newURL, "page", "1"));
                }

            }

        }

        /// <summary>
        /// Runs on every request, postbacks included, before the data is loaded.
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

        protected string nowFileName = "";
        /// <summary>
        /// Moves the GridView's own page index and rebinds; the query-string navigation above is
        /// separate from this.
        /// </summary>
        protected void gView_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gView.PageIndex = e.NewPageIndex;
            gView.DataBind();
        }
        protected void gView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header and footer rows have RowIndex -1 and are skipped.
            if (e.Row.RowIndex >= 0)
            {
                string ID = "";
                string strFile = "Do_Link.aspx";
                ID = e.Row.Cells[0].Text;
                e.Row.Attributes.Add("onmouseover",
                                     "this.oldcolor=this.style.backgroundColor;this.style.backgroundColor='infobackground'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=this.oldcolor");
                // Replaces the second ID column with an edit link and a delete link that asks for
                // confirmation. Both pass the row id to Do_Link.aspx.
                e.Row.Cells[5].Text = "<a title=\"编辑\" href=\"Do_Link.aspx?a=edit&id=" + ID +
                                      "\">编辑</a>｜<a title=\"删除\" href=\"javascript:if(confirm('确实要删除?'))location='" +
                                      strFile + "?a=del&id=" + ID + "'\">删除</a>";
            }
        }

        /// <summary>
        /// Gets one page of rows from the sp_PageView stored procedure. It then counts matching
        /// rows with a separate query using the same table and where text, and derives the page
        /// count by ceiling division. Example: 37 records at PageSize 18 give (37 + 17) / 18 = 3
        /// pages; 0 records give 0 pages.
        /// </summary>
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
            RecordCount = 0;
            PageCount = 0;
            SqlParameter[] parameters ={
                                           new SqlParameter("@tbname",SqlDbType.NVarChar), 
                                           new SqlParameter("@FieldKey",SqlDbType.NVarChar), 
                                           new SqlParameter("@PageCurrent",SqlDbType.Int,4), 
                                           new SqlParameter("@PageSize",SqlDbType.Int,4), 
                                           new SqlParameter("@FieldShow",SqlDbType.NVarChar), 
                                           new SqlParameter("@FieldOrder",SqlDbType.NVarChar), 
                                           new SqlParameter("@Where",SqlDbType.NVarChar), 
                                           new SqlParameter("@RecordCount", SqlDbType.Int,4) 

                                           };
            parameters[0].Value = tbname;
            parameters[1].Value = FieldKey;
            parameters[2].Value = PageCurrent;
            parameters[3].Value = PageSize;
            parameters[4].Value = FieldShow;
            parameters[5].Value = FieldOrder;
            parameters[6].Value = Where;
            // Sent as an input with the value 0; the count used afterwards comes from the Count(1)
            // query, not from this parameter.
            parameters[7].Value = RecordCount;
            DataSet ds = DbHelperSQL.RunProcedure("sp_PageView", parameters, "sp_PageView");
            RecordCount = int.Parse(DbHelperSQL.Query("Select Count(1) From " + tbname + " Where " + Where).Tables[0].Rows[0][0].ToString());
            PageCount = (RecordCount + PageSize - 1) / PageSize;
            return ds;
        }

        /// <summary>
        /// Redirects to the page chosen in the drop-down.
        /// </summary>
        protected void ddlPageIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            string newPageIndex = ddlPageIndex.Text;
            string newURL = SetQueryString(Request.Url.AbsoluteUri, "page", newPageIndex);
            Response.Redirect(newURL);
        }

        protected void btnFrist_Click(object sender, EventArgs e)
        {
            string newURL = SetQueryString(Request.Url.AbsoluteUri, "page", "1");
            Response.Redirect(newURL);
        }

        protected void btnPre_Click(object sender, EventArgs e)
        {
            // The previous page is the current page minus one; this button is disabled on page 1.
            string newPageIndex = (int.Parse(ddlPageIndex.Text) - 1).ToString();
            string newURL = SetQueryString(Request.Url.AbsoluteUri, "page", newPageIndex);
            Response.Redirect(newURL);
        }

        protected void btnNext_Click(object sender, EventArgs e)
        {
            string newPageIndex = (int.Parse(ddlPageIndex.Text) + 1).ToString();
            string newURL = SetQueryString(Request.Url.AbsoluteUri, "page", newPageIndex);
            Response.Redirect(newURL);
        }

        protected void btnEnd_Click(object sender, EventArgs e)
        {
            // The last page is the drop-down item count, which equals PageCount.
            string newPageIndex = ddlPageIndex.Items.Count.ToString();
            string newURL = SetQueryString(Request.Url.AbsoluteUri, "page", newPageIndex);
            Response.Redirect(newURL);
        }
        /// <summary>
        /// Replaces or appends one query parameter. If "name=value&amp;" is present, only that
        /// segment is replaced; if the parameter is last, everything from "name=" to the end is
        /// replaced; if it is absent, it is appended after "?" or "&amp;". Example, setting page to
        /// 1: "?page=3&amp;kw=a" gives "?page=1&amp;kw=a", and "?kw=a&amp;page=3" gives
        /// "?kw=a&amp;page=1".
        /// </summary>
        public string SetQueryString(string strURL, string strPar, string strNewValue)
        {
            Regex r1 = new Regex(strPar + "=.*", RegexOptions.IgnoreCase);
            if (r1.IsMatch(strURL))
            {
                Regex r2 = new Regex(strPar + "=[^&]+&", RegexOptions.IgnoreCase);
                if (r2.IsMatch(strURL))
                {
                    return r2.Replace(strURL, strPar + "=" + strNewValue + "&");
                }
                else
                {
                    return r1.Replace(strURL, strPar + "=" + strNewValue);
                }
            }
            else
            {
                if (strURL.IndexOf("?") != -1)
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
            // The keyword is URL-encoded and the current page is kept. If the filtered results
            // have fewer pages, the check on load redirects to the last one.
            string newURL = SetQueryString(Request.Url.AbsoluteUri, "kw", Server.UrlEncode(txtKW.Text));
            Response.Redirect(newURL); 
        }

        /// <summary>
        /// Does the same redirect as the search button, so pressing Enter in the box also searches.
        /// </summary>
        protected void txtKW_TextChanged(object sender, EventArgs e)
        {
            string newURL = SetQueryString(Request.Url.AbsoluteUri, "kw", Server.UrlEncode(txtKW.Text));
            Response.Redirect(newURL); 
        }
    }
}
