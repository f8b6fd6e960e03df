/*
 * Lists singers in an admin grid, one page at a time, with optional filters by singer type (st)
 * and name keyword (kw). All list state lives in the query string. A first load without page
 * redirects to page=1, and every navigation control rebuilds the current URL with SetQueryString
 * and redirects. With a page value present, Page_Load builds a Where clause and calls
 * function_PageView, which runs the sp_PageView procedure and then counts the matching rows. It
 * uses that count to fill the page dropdown and enable or disable the navigation buttons.
 * gView_RowDataBound then replaces raw cell values in each row with a type-name link and with
 * edit/delete links to Do_Singer.aspx.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace MyMusic.ManageMent.Music
{
    public partial class Admin_Singer : System.Web.UI.Page
    {
        /// <summary>
        /// Set on every load to the current path followed by ?page=1.
        /// </summary>
        protected string nowFileName = "";
        /// <summary>
        /// Filled through the out parameters of function_PageView and used afterwards for the
        /// redirect and for enabling the buttons.
        /// </summary>
        protected int RecordCount;
        protected int PageCount;
        //歌手类型
        BLL.SingerType stBll = new BLL.SingerType();
        /// <summary>
        /// Overwritten for each row in gView_RowDataBound with the cached type for that row's type
        /// ID.
        /// </summary>
        Model.SingerType stModel = new Model.SingerType();
        /// <summary>
        /// Pipe-separated filter URLs, one per singer type, built in PrepareInterface.
        /// </summary>
        public string strStlist = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, so the type list and strStlist are
            // rebuilt each time.
            this.PrepareInterface();

            nowFileName = this.Request.FilePath + "?page=1";
            // Postbacks skip the listing entirely; their click handlers only redirect, and the
            // next GET rebuilds the page.
            if (!this.Page.IsPostBack)
            {
                if (!string.IsNullOrEmpty(Request.QueryString["page"]))
                {
                    string page = "";
                    page = Request.QueryString["page"].ToString();
                    string TableName = "Singer";
                    string FieldKey = "ID";
                    // int.Parse throws FormatException when the page value is not a number.
                    int PageCurrent = int.Parse(page);
                    int PageSize = 18;
                    // The column order fixes the cell indexes used in gView_RowDataBound: 0 is ID,
                    // 3 is SingerTypeID and 5 is the second copy of ID, which becomes the action
                    // links.
                    string FieldShow = " ID as '编号',SingerID as '歌手ID',SingerName as '歌手姓名',SingerTypeID as '所属分类',DefaultCode as '首字母',ID as '操作'";
                    string FieldOrder = "ID DESC";
                    // Starts from an always-true condition so each filter can be appended with a
                    // leading AND.
                    string Where = " 1=1 ";
                    //所属分类搜索
                    string strst = "";
                    if (Request.QueryString["st"] != null)
                    {
                        strst = Common.Utils.ChkSQL(Request.QueryString["st"].Trim());
                        int nSt;
                        // A non-numeric st is dropped silently, and the list stays unfiltered by
                        // type.
                        if (int.TryParse(strst, out nSt))
                            Where = Where + string.Format(" AND SingerTypeID={0}", nSt);
                    }
                    //关键字搜索
                    string strkw = "";
                    if (Request.QueryString["kw"] != null)
                    {
                        strkw = Request.QueryString["kw"].ToString();
                        txtKW.Text = strkw;
                        // Single quotes are doubled for the SQL literal, so O'Neil becomes O''Neil
                        // inside the LIKE pattern.
                        Where = Where + string.Format(" AND SingerName like '%{0}%'", strkw.Replace("'", "''"));
                    }
                    DataSet ds = function_PageView(TableName, FieldKey, PageCurrent, PageSize, FieldShow, FieldOrder, Where, out RecordCount, out PageCount);
                    // An empty page while matching records exist means the page number is past the
                    // end. With 40 records, PageSize 18 gives PageCount 3, so page=5 redirects to
                    // page=3.
                    if (ds.Tables[0].Rows.Count == 0 && RecordCount != 0)
                    {
                        Response.Redirect(SetQueryString(Request.Url.AbsoluteUri, "page", PageCount.ToString()));
                        Response.End();
                    }

                    // Adds one item per page, with the page number as the value, so the item count
                    // equals PageCount.
                    for (int i = 0; i < PageCount; i++)
                    {
                        System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem("第 " + (i + 1).ToString() + "页", (i + 1).ToString());
                        ddlPageIndex.Items.Add(item);
                    }

                    // Selects the current page by matching the value text.
                    ddlPageIndex.Text = page;

                    if (page == "1")
                    {
                        btnFrist.Enabled = false;
                        btnPre.Enabled = false;
                    }
                    // The string comparison with the item count detects the last page. With 3
                    // pages, page "3" disables Next and End.
                    if (page == ddlPageIndex.Items.Count.ToString())
                    {
                        btnNext.Enabled = false;
                        btnEnd.Enabled = false;
                    }
                    // With no records PageCount is 0 and the dropdown is empty, so every
                    // navigation control is turned off.
                    if (RecordCount == 0)
                    {
                        btnFrist.Enabled = false;
                        btnPre.Enabled = false;
                        btnNext.Enabled = false;
                        btnEnd.Enabled = false;
                        ddlPageIndex.Enabled = false;
                    }
                    gView.DataSource = ds;
                    gView.DataBind();

                    if (ds.Tables[0].Rows.Count == 0)
                        lblInfo.Text = "<center><font color='red'><b><br />暂时无数据</b></font></center>";
                    else
                    {
                        lblInfo.Text = "";
                    }
                }
                else
                {
                    // Without a page parameter, redirects to the same URL with page=1 added,
                    // keeping any st or kw values.
                    string str_url = this.Request.Url.AbsoluteUri;
                    Response.Redirect(SetQueryString(str_url, "page", "1"));
                }
            }
        }
        /// <summary>
        /// Sets tooltips and styles on the pager buttons, binds the cached type list to Repeater1
        /// and builds strStlist. For types 3 and 5, strStlist becomes
        /// Admin_Singer.aspx?page=1&amp;st=3|Admin_Singer.aspx?page=1&amp;st=5.
        /// </summary>
        private void PrepareInterface()
        {
            btnFrist.ToolTip = "第一页";
            btnNext.ToolTip = "下一页";
            btnPre.ToolTip = "上一页";
            btnEnd.ToolTip = "最后一页";
            btnPre.CssClass = "btnprePage";
            btnNext.CssClass = "btnnextPage"; 
            //显示歌手类分类
            List<Model.SingerType> modellist = stBll.GetModelListByCache(0, "1=1");
            Repeater1.DataSource = modellist;
            Repeater1.DataBind();
            for (int i = 0; i < modellist.Count; i++)
            {
                strStlist += string.Format("Admin_Singer.aspx?page=1&st={0}", modellist[i].SingerTypeID);
                // Adds the separator between entries only, so no "|" follows the last one.
                if (i != modellist.Count - 1) strStlist += "|";
            }
        }
        /// <summary>
        /// Changes only the grid's own PageIndex; the list itself is paged through the query-string
        /// page value.
        /// </summary>
        protected void gView_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            this.gView.PageIndex = e.NewPageIndex;
            this.gView.DataBind();
        }

        protected void gView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Header and footer rows have RowIndex -1, so only data rows are rewritten.
            if (e.Row.RowIndex >= 0)
            {
                //绑定歌手类型
                if (e.Row.Cells[3].Text != "")
                {
                    // Cell 3 holds the numeric SingerTypeID. It is replaced by the cached type
                    // name, wrapped in a link that filters the list to that type.
                    int id = int.Parse(e.Row.Cells[3].Text.Trim());
                    stModel = stBll.GetModelByGenCodeCache(id);
                    e.Row.Cells[3].Text = "<a href=\"Admin_Singer.aspx?st=" + id + "&page=1\">" + stModel.SingerTypeName + "</a>";
                }

                string ID = "";
                string strFile = "Do_Singer.aspx";
                // Cell 0 holds the record ID that the edit and delete links pass on.
                ID = e.Row.Cells[0].Text;  
                // Stores the row's current background in oldcolor on hover, so mouseout can
                // restore it.
                e.Row.Attributes.Add("onmouseover", "this.oldcolor=this.style.backgroundColor;this.style.backgroundColor='infobackground'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=this.oldcolor");
                // The delete link runs a JavaScript confirm first and navigates to
                // Do_Singer.aspx?a=del only if the user accepts.
                e.Row.Cells[5].Text = "<a title=\"编辑\" href=\"Do_Singer.aspx?a=edit&id=" + ID + "\">编辑</a>｜<a title=\"删除\" href=\"javascript:if(confirm('确实要删除?'))location='" + strFile + "?a=del&id=" + ID + "'\">删除</a>";
            }
        }
        private DataSet function_PageView(string tbname, string FieldKey, int PageCurrent, int PageSize,
        string FieldShow, string FieldOrder, string Where, out int RecordCount, out int PageCount)
        {
            RecordCount = 0;
            PageCount = 0;
            SqlParameter[] parameters = { 
                         new SqlParameter("@tbname", SqlDbType.NVarChar),
                        new SqlParameter("@FieldKey",SqlDbType.NVarChar),
                        new SqlParameter("@PageCurrent",SqlDbType.Int,4),
                        new SqlParameter("@PageSize",SqlDbType.Int, 4),
                        new SqlParameter("@FieldShow",SqlDbType.NVarChar),
                        new SqlParameter("@FieldOrder",SqlDbType.NVarChar),
                        new SqlParameter("@Where",SqlDbType.NVarChar),
                        new SqlParameter("@RecordCount",SqlDbType.Int,4)};
            parameters[0].Value = tbname;
            parameters[1].Value = FieldKey;
            parameters[2].Value = PageCurrent;
            parameters[3].Value = PageSize;
            parameters[4].Value = FieldShow;
            parameters[5].Value = FieldOrder;
            parameters[6].Value = Where;
            parameters[7].Value = RecordCount;
            DataSet ds = MyMusic.DBUtility.DbHelperSQL.RunProcedure("sp_PageView", parameters, "sp_PageView");
            RecordCount = int.Parse(MyMusic.DBUtility.DbHelperSQL.Query("Select Count(1) From " + tbname + " Where " + Where).Tables[0].Rows[0][0].ToString());
            // Ceiling division: 37 records with PageSize 18 gives (37 + 17) / 18 = 3 pages, and 0
            // records gives 0 pages.
            PageCount = (RecordCount + PageSize - 1) / PageSize;
            return ds;
        }
        protected void ddlPageIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The dropdown value is the chosen page number, which is written into the page
            // parameter.
            string str_pageindex = this.ddlPageIndex.Text;
            string str_url = this.Request.Url.AbsoluteUri;
            string result = this.SetQueryString(str_url, "page", str_pageindex);
            Response.Redirect(result);
        }
        protected void btnFrist_Click(object sender, EventArgs e)
        {
            string str_url = this.Request.Url.AbsoluteUri;
            string result = this.SetQueryString(str_url, "page", "1");
            Response.Redirect(result);
        }
        protected void btnPre_Click(object sender, EventArgs e)
        {
            // Previous is the dropdown page minus one. Page_Load disables this button on page 1.
            string str_pageindex = (int.Parse(this.ddlPageIndex.Text) - 1).ToString();
            string str_url = this.Request.Url.AbsoluteUri;
            string result = this.SetQueryString(str_url, "page", str_pageindex);
            Response.Redirect(result);
        }
        protected void btnNext_Click(object sender, EventArgs e)
        {
            string str_pageindex = (int.Parse(this.ddlPageIndex.Text) + 1).ToString();
            string str_url = this.Request.Url.AbsoluteUri;
            string result = this.SetQueryString(str_url, "page", str_pageindex);
            Response.Redirect(result);
        }
        protected void btnEnd_Click(object sender, EventArgs e)
        {
            // The last page number equals the number of dropdown items.
            string str_pageindex = this.ddlPageIndex.Items.Count.ToString();
            string str_url = this.Request.Url.AbsoluteUri;
            string result = this.SetQueryString(str_url, "page", str_pageindex);
            Response.Redirect(result);

        }
        /// <summary>
        /// Replaces or appends one query parameter, matching its name case-insensitively. If
        /// strPar=value is followed by &amp;, only that pair changes, so ?page=2&amp;kw=x becomes
        /// ?page=5&amp;kw=x. If the pair ends the URL, everything from strPar= onward is replaced,
        /// so ?st=1&amp;page=2 becomes ?st=1&amp;page=5.
        /// </summary>
        public string SetQueryString(string strURL, string strPar, string strNewValue)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(strPar + "=.*", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (regex.IsMatch(strURL))
            {
                System.Text.RegularExpressions.Regex regex1 = new System.Text.RegularExpressions.Regex(strPar + "=[^&]+&", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (regex1.IsMatch(strURL))
                {
                    return regex1.Replace(strURL, strPar + "=" + strNewValue + "&");
                }
                else
                {
                    return regex.Replace(strURL, strPar + "=" + strNewValue);
                }
            }
            else
            {
                // The parameter is absent, so it is appended with & when the URL already has a
                // query, or with ? when it does not.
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
        /// <summary>
        /// URL-encodes the keyword and writes it into kw while leaving page unchanged. Page_Load
        /// reads it back on the redirected request.
        /// </summary>
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            string str_url = this.Request.Url.AbsoluteUri;
            string result = this.SetQueryString(str_url, "kw", Server.UrlEncode(txtKW.Text));
            Response.Redirect(result);
            result = null;
        }

        /// <summary>
        /// Does the same as the search button, so a text change posted back from the box also
        /// applies the keyword.
        /// </summary>
        protected void txtKW_TextChanged(object sender, EventArgs e)
        {
            string str_url = this.Request.Url.AbsoluteUri;
            string result = this.SetQueryString(str_url, "kw", Server.UrlEncode(txtKW.Text));
            Response.Redirect(result);
            result = null;
        }
    }
}
