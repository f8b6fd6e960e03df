/*
 * Admin page that lists the songs attached to ranking lists, twenty per page, and deletes them one
 * at a time or in bulk. Page_Load redirects to page 1 when no page is given. It then builds a
 * WHERE clause from the b and kw query values and calls function_PageView, which runs the
 * sp_PageView procedure plus a separate count query. gView_RowDataBound replaces the raw list and
 * music IDs with names and adds a delete link to each row. The navigation buttons, the page
 * dropdown and the search box all rewrite the current URL with SetQueryString and redirect, so
 * paging and filter state live in the query string.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Data.Sql;
using MyMusic.Model;
using MyMusic.BLL;
using MyMusic.AppClass;

namespace MyMusic.ManageMent.Music
{
    public partial class Admin_Banglist_Music : System.Web.UI.Page
    {
        protected string nowFileName = "";
        private MyMusic.BLL.BangList bangBll = new MyMusic.BLL.BangList();
        private MyMusic.Model.BangList bangModel = new MyMusic.Model.BangList();

        private Model.Music mModel = new Model.Music();
        private MyMusic.BLL.Music mBll = new MyMusic.BLL.Music();

        /// <summary>
        /// Filled by function_PageView's out parameters; PageCount also decides how many entries
        /// the page dropdown gets.
        /// </summary>
        protected int RecordCount;
        protected int PageCount;

        /// <summary>
        /// Set while each row is bound and reused in that row's delete link, so the page returns to
        /// the same list after a delete. A row whose list cell is empty keeps the value from the
        /// row before it.
        /// </summary>
        protected int nBangListID;

        protected void Page_Load(object sender, EventArgs e)
        {
            PrepareInterface();
            this.nowFileName = Request.FilePath + "?page=1";
            if (!this.Page.IsPostBack)
            {
                // Handles the a=del&id=...&b=... link built in gView_RowDataBound. The redirect
                // drops a and id, so reloading the result does not delete again, and it keeps the
                // b filter.
                if (Utility.GetRequest("a") == "del")//删除榜单中的一首歌曲
                {
                    new MyMusic.BLL.MusicForBang().Delete(int.Parse(Utility.GetRequest("id")));
                    Response.Redirect("Admin_BangList_Music.aspx?page=1&b=" + Utility.GetRequest("b"));
                }
                if (!string.IsNullOrEmpty(Request.QueryString["page"]))
                {
                    string nowPage = "";
                    nowPage = Request.QueryString["page"].ToString();

                    string tbname = "MusicForBang";
                    string FieldKey = "ID";
                    int PageCurrent = int.Parse(nowPage);
                    int PageSize = 20;
                    string FieldShow = " ID as '编号',BangListID as '榜单名称',MusicID as '歌曲名称',CreateDate as '添加日期',ID as '操作'";
                    string FieldOrder = "ID DESC";
                    // Starts as an always-true condition so that each filter below can be appended
                    // with a leading AND.
                    string Where = " 1=1 ";

                    int nBangList = 0;
                    if (Utility.GetRequest("b") != "")
                    {
                        nBangList = int.Parse(Utility.GetRequest("b"));
                        // b is parsed as an int before it is formatted into the clause, so only a
                        // number reaches it.
                        Where = Where + string.Format(" AND BangListID={0} ", nBangList);
                    }

                    
                    string keyword = "";
                    if (Request.QueryString["kw"] != null)
                    {
                        keyword = Request.QueryString["kw"].ToString();
                        this.txtKW.Text = keyword;
                        // Single quotes in the keyword are doubled so the value stays inside the
                        // SQL string literal.
                        Where = Where + string.Format(" AND BangListName like '%{0}%'", keyword.Replace("'", "''"));
                    }

                    DataSet ds = function_PageView(tbname, FieldKey, PageCurrent, PageSize, FieldShow, FieldOrder, Where, out this.RecordCount, out this.PageCount);

                    // Zero rows with a non-zero total means the requested page lies past the end,
                    // for example page=9 when only 3 pages exist; the user is sent to the last
                    // page instead.
                    if (ds.Tables[0].Rows.Count == 0 && RecordCount != 0)
                    {
                        Response.Redirect(SetQueryString(Request.Url.AbsoluteUri, "page", this.PageCount.ToString()));
                        Response.End();
                    }

                    // Adds one item per page, valued 1..PageCount. The item count later serves as
                    // the number of the last page.
                    for (int i = 0; i < PageCount; i++)
                    {
                        ListItem item = new ListItem("第 " + (i + 1).ToString() + "页", (i + 1).ToString());
                        this.ddlPageIndex.Items.Add(item);
                    }

                    this.ddlPageIndex.Text = nowPage;

                    if (nowPage == "1")
                    {
                        btnFrist.Enabled = false;
                        btnPre.Enabled = false;
                    }

                    // On the last page the dropdown count equals the current page, so the forward
                    // buttons are turned off. With no records both counts are 0, and the check
                    // below disables every control.
                    if (nowPage == this.ddlPageIndex.Items.Count.ToString())
                    {
                        btnNext.Enabled = false;
                        btnEnd.Enabled = false;
                    }

                    if (this.RecordCount == 0)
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
                    ///没有值
                    String url = Request.Url.AbsoluteUri;
                    // Every listing needs a page value, so a bare URL is reloaded with page=1
                    // added.
                    Response.Redirect(SetQueryString(url, "page", "1"));
                }
            }
        }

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
        /// Relies on the column order of FieldShow: cell 1 holds the record ID, cell 2 the list ID,
        /// cell 3 the music ID, and cell 5 the operation column. Cell 1 is hidden in header and
        /// data rows, but its text is still read below.
        /// </summary>
        protected void gView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if ((e.Row.RowType == DataControlRowType.Header) || (e.Row.RowType == DataControlRowType.DataRow))
            {
                e.Row.Cells[1].Visible = false;
            }  
         

            // Header and footer rows have a negative RowIndex and stop here.
            if (e.Row.RowIndex < 0) return;
            {
                CheckBox cb = (CheckBox)e.Row.FindControl("CheckBox1");
                // The checkbox carries the record ID in its Text, which GetSelectionID reads back
                // for bulk deletion.
                cb.Text = e.Row.Cells[1].Text;   ///取编号ID

                if (e.Row.Cells[2].Text != "")
                {
                    nBangListID = int.Parse(e.Row.Cells[2].Text);
                    // When the lookup returns null, the list no longer exists and placeholder text
                    // replaces the ID.
                    bangModel = bangBll.GetModelByBangListIDCache(nBangListID);
                    if (bangModel!=null)
                    {
                        e.Row.Cells[2].Text = bangModel.BangListName;
                    }
                    else
                    {
                        e.Row.Cells[2].Text = "榜单已被删除";
                    }
                }

                if (e.Row.Cells[3].Text != "")
                {
                    int nMusicID = int.Parse(e.Row.Cells[3].Text);
                    // Each data row does its own music lookup; a null result shows placeholder
                    // text in place of the name.
                    mModel = mBll.GetModelByMusicID(nMusicID);
                    if (mModel != null)
                        e.Row.Cells[3].Text = mModel.MusicName;
                    else
                        e.Row.Cells[3].Text = "歌曲已被删除";
                }

                string ID = "";
                string strFile = "Admin_BangList_Music.aspx";

                ID = e.Row.Cells[1].Text;

                e.Row.Attributes.Add("onmouseover", "this.oldcolor=this.style.backgroundColor;this.style.backgroundColor='infobackground'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=this.oldcolor");

                TableCell lasttd = e.Row.Cells[5];

                // The link asks for confirmation in the browser. It then loads this page with
                // a=del, the record ID and the current nBangListID, which Page_Load handles.
                lasttd.Text = "<a title=\"删除\" href=\"javascript:if(confirm('确实要删除?'))location='" + strFile + "?a=del&id=" + ID + "&b=" + nBangListID + "'\">删除</a>";
            }
        }

        /// <summary>
        /// 分页查询存储过程
        /// </summary>
        /// <param name="tbname">表名</param>
        /// <param name="FieldKey">主键字段</param>
        /// <param name="PageCurrent">当前页码</param>
        /// <param name="PageSize">每页大小</param>
        /// <param name="FieldShow">输出字段</param>
        /// <param name="FieldOrder">排序字段</param>
        /// <param name="Where">查询条件</param>
        /// <param name="RecordCount">记录总数</param>
        /// <param name="PageCount">总页数</param>
        /// <returns></returns>
        private DataSet function_PageView(string tbname, string FieldKey, int PageCurrent, int PageSize, string FieldShow, string FieldOrder, string Where, out int RecordCount, out int PageCount)
        {
            ///声明传出参数
            RecordCount = 0;
            PageCount = 0;

            // RecordCount is sent with an input value of 0; the total actually used comes from the
            // count query below.
            SqlParameter[] parameters = {
					new SqlParameter("@tbname", SqlDbType.NVarChar),
					new SqlParameter("@FieldKey", SqlDbType.NVarChar), 
					new SqlParameter("@PageCurrent",SqlDbType.Int,4),
					new SqlParameter("@PageSize",SqlDbType.Int,4),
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

            // Uses the same tbname and Where as the paged call, so the total matches the filtered
            // rows.
            string sqlcount = "Select Count(1) From " + tbname + " Where " + Where;
            DataSet dscount = MyMusic.DBUtility.DbHelperSQL.Query(sqlcount);
            RecordCount = int.Parse(dscount.Tables[0].Rows[0][0].ToString());

            // Ceiling division: 45 records at 20 per page give (45+19)/20 = 3 pages, and 0 records
            // give 0 pages.
            PageCount = (RecordCount + PageSize - 1) / PageSize;

            return ds;
        }

        protected void ddlPageIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            string page = this.ddlPageIndex.Text;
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
            // Works from the dropdown's current value. The button is disabled on page 1, so the
            // result does not drop below 1.
            string ipage = (int.Parse(this.ddlPageIndex.Text) - 1).ToString();
            string url = SetQueryString(Request.Url.AbsoluteUri, "page", ipage);
            Response.Redirect(url);
        }

        protected void btnNext_Click(object sender, EventArgs e)
        {
            // Disabled on the last page, so the result does not pass PageCount.
            string ipage = (int.Parse(this.ddlPageIndex.Text) + 1).ToString();
            string url = SetQueryString(Request.Url.AbsoluteUri, "page", ipage);
            Response.Redirect(url);
        }

        protected void btnEnd_Click(object sender, EventArgs e)
        {
            // The dropdown holds one item per page, so its count is the number of the last page.
            string ipage = this.ddlPageIndex.Items.Count.ToString();
            string url = SetQueryString(Request.Url.AbsoluteUri, "page", ipage);
            Response.Redirect(url);
        }


        /// <summary>
        /// Replaces or adds one query parameter. For ?page=3&amp;b=2 with page set to 1, the first
        /// rule rewrites page=3&amp; and gives ?page=1&amp;b=2. For ?b=2&amp;page=3, only the
        /// end-of-string rule applies and gives ?b=2&amp;page=1. With no page parameter at all,
        /// page=1 is appended after &amp; or ?, depending on whether the URL already has a query.
        /// </summary>
        public string SetQueryString(string strURL, string strPar, string strNewValue)
        {
            // strPar=.* runs to the end of the URL, so this replacement is used only when the
            // parameter is not followed by an & pair.
            Regex r = new Regex(strPar + "=.*", RegexOptions.IgnoreCase);
            if (r.IsMatch(strURL))
            {
                // Needs at least one value character and a trailing &, which matches a parameter
                // that has other parameters after it.
                Regex r1 = new Regex(strPar + @"=[^&]+&", RegexOptions.IgnoreCase);
                if (r1.IsMatch(strURL))
                {
                    return r1.Replace(strURL, strPar + "=" + strNewValue + "&");
                }
                else
                {
                    return r.Replace(strURL, strPar + "=" + strNewValue);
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
            // The keyword is URL-encoded before it goes into the query string. The page value is
            // kept, so a narrower search can land past the last page and fall back on the redirect
            // in Page_Load.
            string url = SetQueryString(Request.Url.AbsoluteUri, "kw", Server.UrlEncode(this.txtKW.Text));
            Response.Redirect(url); url = null;
        }

        protected void txtKW_TextChanged(object sender, EventArgs e)
        {
            // Does the same redirect as the search button, raised when the text box content
            // changes.
            string url = SetQueryString(Request.Url.AbsoluteUri, "kw", Server.UrlEncode(this.txtKW.Text));
            Response.Redirect(url); url = null;
        }

        /// <summary>
        /// Collects the record IDs stored in the Text of each checked row's checkbox, in grid
        /// order.
        /// </summary>
        private ArrayList GetSelectionID()
        {
            ArrayList strIDs = new ArrayList();
            for (int i = 0; i < gView.Rows.Count; i++)
            {
                CheckBox cb = (CheckBox)gView.Rows[i].FindControl("CheckBox1");
                if (cb.Checked)
                {
                    strIDs.Add(cb.Text);
                }
            }
            return strIDs;
        }

        /// <summary>
        /// Deletes each selected MusicForBang record by ID, skipping 0, then reloads with the same
        /// query string so the page and filters are kept.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            int nBangMusic = 0;
            MyMusic.BLL.MusicForBang bMusicBll = new MyMusic.BLL.MusicForBang();
            foreach (string id in GetSelectionID())
            {
                nBangMusic = int.Parse(id);
                if (nBangMusic != 0)
                {
                    bMusicBll.Delete(nBangMusic);
                }
            }
            Response.Redirect("Admin_BangList_Music.aspx?" + Request.QueryString.ToString());
        }
    }
}
