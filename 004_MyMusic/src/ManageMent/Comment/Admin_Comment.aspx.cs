/*
 * Admin page that lists comments 18 per page, filters them by a keyword and deletes one comment or
 * all checked comments. Page_Load reads page and kw from the query string, builds the column list
 * and WHERE clause, and calls function_PageView, which runs the paging stored procedure and a
 * separate count query to fill RecordCount and PageCount. The page drop-down, the
 * first/previous/next/last buttons and the search controls do not rebind the grid; they rewrite
 * the URL with SetQueryString and redirect, so the next GET runs Page_Load again.
 * gView_RowDataBound turns each raw row into display text with a delete link, and Button1_Click
 * deletes the rows whose checkbox carries a ticked ID.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using MyMusic.AppClass;
using MyMusic.DBUtility;

namespace MyMusic.ManageMent.Comment
{
    public partial class Admin_Comment : System.Web.UI.Page
    {
        /// <summary>
        /// RecordCount and PageCount are filled only by function_PageView through its out
        /// parameters, and they stay 0 on postbacks and on the redirect branch.
        /// </summary>
        protected int RecordCount = 0;
        protected int PageCount = 0;
        protected string nowFileName = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, because the control styling is not kept
            // conditional on IsPostBack.
            PrepareInterface();

            nowFileName = Request.FilePath + "?page=1";
            // Binding happens only on a GET; postback handlers redirect, so the listing is always
            // rebuilt from the URL.
            if (!Page.IsPostBack)
            {
                // Without a page parameter the else branch redirects to page=1, so the listing
                // always runs with an explicit page number.
                if (!string.IsNullOrEmpty(Request.QueryString["page"]))
                {
                    string page = "";
                    page = Request.QueryString["page"].ToString();

                    string tbname = "Comment";
                    string FieldKey = "ID";
                    // A page value that is not numeric makes int.Parse throw here.
                    int PageCurrent = int.Parse(page);
                    int PageSize = 18;
                    // The aliases become the grid's header texts, and gView_RowDataBound addresses
                    // the columns by position starting at cell 1 (ID, type, target, content, date,
                    // second ID), so reordering this list shifts those indexes.
                    string FieldShow = " ID as '编号',ObjType as '评论类型',ObjID as '评论对象',CommentContent as '评论内容',CreateDate as '评论日期',ID as '操作'";// 要显示的字段
                    string FieldOrder = "ID DESC";
                    // With " 1=1 " in place, each optional filter can be appended with AND without
                    // checking whether it is the first condition.
                    string Where = " 1=1 ";
                    string Keywords = "";
                    if (Request.QueryString["kw"] != null)
                    {
                        Keywords = Request.QueryString["kw"].ToString();
                        txtKW.Text = Keywords;
                        // Single quotes are doubled so the keyword stays inside the string
                        // literal, e.g. O'Neil becomes O''Neil; the same Where goes to both the
                        // procedure and the count query.
                        Where = Where + string.Format(" AND CommentContent like '%{0}%'", Keywords.Replace("'", "''"));
                    }

                    DataSet ds = function_PageView(tbname, FieldKey, PageCurrent, PageSize, FieldShow, FieldOrder, Where, out RecordCount, out PageCount);

                    #region 验证页码输入
                    // No rows while records exist means the requested page is past the end, e.g.
                    // page=9 with 40 records (PageCount 3), so the request is sent on to the last
                    // page and Response.End stops the rest of the rendering.
                    if (ds.Tables[0].Rows.Count == 0 && RecordCount != 0)
                    {
                        Response.Redirect(SetQueryString(Request.Url.AbsoluteUri, "page", PageCount.ToString()));
                        Response.End();
                    }
                    #endregion

                    #region 分页
                    // One drop-down item per page, with text for display and the page number as
                    // value.
                    for (int i = 0; i < PageCount; i++)
                    {
                        ListItem list = new ListItem("第 " + (i + 1).ToString() + "页", (i + 1).ToString());
                        ddlPageIndex.Items.Add(list);
                    }
                    ddlPageIndex.Text = page;//ddlPageIndex实始值

                    if (page == "1")
                    {
                        btnFrist.Enabled = false;
                        btnPre.Enabled = false;
                    }
                    // The item count equals PageCount, so on the last page next/last are disabled;
                    // with a single page both this block and the one above apply.
                    if (page == ddlPageIndex.Items.Count.ToString())//最大页数
                    {
                        btnNext.Enabled = false;
                        btnEnd.Enabled = false;
                    }
                    // With no records PageCount is 0 and the drop-down is empty, so every
                    // navigation control is turned off.
                    if (RecordCount == 0)
                    {
                        btnFrist.Enabled = false;
                        btnPre.Enabled = false;
                        btnNext.Enabled = false;
                        btnEnd.Enabled = false;
                        ddlPageIndex.Enabled = false;
                    }
                    #endregion

                    #region 加载数据表中的数据
                    gView.DataSource = ds;
                    gView.DataBind();
                    #endregion


                    // Only reached with zero rows when RecordCount is 0, because an out-of-range
                    // page was already redirected above.
                    if (ds.Tables[0].Rows.Count == 0)
                        lblInfo.Text = "<center><font color='red'><b><br />暂时无数据</b></font></center>";
                    else
                    {
                        lblInfo.Text = "";
                    }
                }
                else
                {
                    string URL = Request.Url.AbsoluteUri;
                    // SetQueryString appends page to the existing URL, so other parameters such as
                    // kw survive the redirect.
                    Response.Redirect(SetQueryString(URL, "page", "1"));
                }
            }
        }

        #region 准备界面样式
        private void PrepareInterface()
        {
            btnFrist.ToolTip = "第一页";
            btnNext.ToolTip = "下一页";
            btnPre.ToolTip = "上一页";
            btnEnd.ToolTip = "最后一页";
            btnPre.CssClass = "btnprePage";
            btnNext.CssClass = "btnnextPage";
        }
        #endregion

        #region 绑定数据,执行绑定操作

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void gView_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {

            gView.PageIndex = e.NewPageIndex;
            gView.DataBind();
        }

        protected void gView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Hiding the ID cell in header and data rows keeps its text readable on the server
            // while it is not rendered; other row types are left alone.
            if ((e.Row.RowType == DataControlRowType.Header) || (e.Row.RowType == DataControlRowType.DataRow))//表头

            {
                e.Row.Cells[1].Visible = false;//隐藏列。不是隐藏子项

            }
            #region 执行自动操作事件,如删除,绑定等操作
            // Header rows have a RowIndex below 0, so only data rows get the per-row processing.
            if (e.Row.RowIndex < 0) return;

            #region 复选框
            CheckBox cb = (CheckBox)e.Row.FindControl("CheckBox1");
            // The row's ID is stored as the checkbox text; GetSelectionID reads it back to know
            // which comments to delete.
            cb.Text = e.Row.Cells[1].Text;
            #endregion

            #region 评论类型
            // objType stays 0 when the cell is empty, so none of the target branches below match
            // and the raw target number stays.
            int objType = 0;
            if (e.Row.Cells[2].Text != "")
            {
                // Parsed before the text is replaced, because the replacement overwrites the
                // number that the target lookup needs; values other than 1, 2 or 3 keep the
                // number.
                objType = int.Parse(e.Row.Cells[2].Text);
                if (e.Row.Cells[2].Text.Trim() == "1")
                    e.Row.Cells[2].Text = "歌手评论";
                else if (e.Row.Cells[2].Text.Trim() == "2")
                    e.Row.Cells[2].Text = "专辑评论";
                else if (e.Row.Cells[2].Text.Trim() == "3")
                    e.Row.Cells[2].Text = "歌曲评论";
            }
            #endregion

            #region 评论对象
            if (e.Row.Cells[3].Text != "")
            {
                // The type picks which business object resolves the target ID to a name; when the
                // lookup returns null a deleted-target message is shown instead.
                int objID = int.Parse(e.Row.Cells[3].Text);
                if (objType == 1)
                {
                    MyMusic.BLL.Singer singerBll = new MyMusic.BLL.Singer();
                    MyMusic.Model.Singer singer = singerBll.GetModelBySingerIDCache(objID);
                    e.Row.Cells[3].Text = singer != null ? singer.SingerName : "歌手已被删除";
                }
                else if (objType == 2)
                {
                    MyMusic.BLL.Special specialBll = new MyMusic.BLL.Special();
                    MyMusic.Model.Special special = specialBll.GetModelBySpecialID(objID);
                    e.Row.Cells[3].Text = special != null ? special.SpecialName : "专辑已被删除";
                }
                else if (objType == 3)
                {
                    MyMusic.BLL.Music musicBll = new MyMusic.BLL.Music();
                    MyMusic.Model.Music music = musicBll.GetModelByMusicID(objID);
                    e.Row.Cells[3].Text = music != null ? music.MusicName : "歌曲已被删除";
                }
            }
            #endregion

            #region 评论内容
            if (e.Row.Cells[4].Text != "")
            {
                // Content passes through Utility.ReplaceContent before display; empty content is
                // left untouched.
                e.Row.Cells[4].Text = Utility.ReplaceContent(e.Row.Cells[4].Text);
            }
            #endregion

            #region 评论
            string id = "";
            string page = "Do_Comment.aspx";
            id = e.Row.Cells[1].Text;
            // The row's previous background is stored in a custom oldcolor property so mouseout
            // can restore it.
            e.Row.Attributes.Add("onmouseover", "this.oldcolor=this.style.backgroundColor;this.style.backgroundColor='infobackground'");
            e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=this.oldcolor");
            // Cell 6 is the second ID column; it becomes a link that asks for confirmation in
            // script and then opens Do_Comment.aspx with a=del and this ID.
            e.Row.Cells[6].Text = "<a title=\"删除\" href=\"javascript:if(confirm('确实要删除?'))location='" + page + "?a=del&id=" + id + "'\">删除</a>";
            #endregion

            #endregion
        }

        #endregion

        /// <summary>
        /// 分页存储过程
        /// </summary>
        /// <param name="tbname">表名</param>
        /// <param name="FieldKey">主键</param>
        /// <param name="PageCurrent">当前页</param>
        /// <param name="PageSize">每页显示记录数</param>
        /// <param name="FieldShow">显示列</param>
        /// <param name="FieldOrder">排序列</param>
        /// <param name="Where">条件</param>
        /// <param name="RecordCount">总记录数</param>
        /// <param name="PageCount">总共页数</param>
        /// <returns>DataSet</returns>
        private DataSet function_PageView(string tbname, string FieldKey, int PageCurrent, int PageSize, string FieldShow, string FieldOrder, string Where, out int RecordCount, out int PageCount)
        {
            // Out parameters must be assigned before use, and RecordCount is also sent as the
            // @RecordCount value, 0.
            RecordCount = 0;
            PageCount = 0;
            SqlParameter[] sqlparameter;
            sqlparameter = new SqlParameter[] {
            new SqlParameter("@tbname", SqlDbType.NVarChar),
            new SqlParameter("@FieldKey",SqlDbType.NVarChar),
            new SqlParameter("@PageCurrent", SqlDbType.Int, 4),
            new SqlParameter("@PageSize",SqlDbType.Int,4),
            new SqlParameter("@FieldShow",SqlDbType.NVarChar),
            new SqlParameter("@FieldOrder", SqlDbType.NVarChar),
            new SqlParameter("@Where", SqlDbType.NVarChar),
            new SqlParameter("@RecordCount", SqlDbType.Int, 4)
            };
            sqlparameter[0].Value = tbname;
            sqlparameter[1].Value = FieldKey;
            sqlparameter[2].Value = PageCurrent;
            sqlparameter[3].Value = PageSize;
            sqlparameter[4].Value = FieldShow;
            sqlparameter[5].Value = FieldOrder;
            sqlparameter[6].Value = Where;
            sqlparameter[7].Value = RecordCount;
            // Table 0 of the returned DataSet holds the rows of the requested page, which the
            // caller binds to the grid.
            DataSet ds = DbHelperSQL.RunProcedure("sp_PageView", sqlparameter, "sp_PageView");
            // The total comes from a separate count over the same table and Where, because
            // @RecordCount has the default Input direction and is never read back.
            RecordCount = int.Parse(DbHelperSQL.Query("Select Count(1) From " + tbname + " Where " + Where).Tables[0].Rows[0][0].ToString());
            // Ceiling division: 37 records with a page size of 18 gives (37+17)/18 = 3 pages; 0
            // records gives 0.
            PageCount = (RecordCount + PageSize - 1) / PageSize;
            return ds;
        }

        #region 首页，上下页，末页
        protected void ddlPageIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected item's value is the page number, which goes into the URL.
            string page = ddlPageIndex.Text;
            string newQueryString = SetQueryString(Request.Url.AbsoluteUri, "page", page);
            Response.Redirect(newQueryString);
        }

        //首页
        protected void btnFrist_Click(object sender, EventArgs e)
        {
            string page = "1";
            string newQueryString = SetQueryString(Request.Url.AbsoluteUri, "page", page);
            Response.Redirect(newQueryString);
        }
        //上一页
        protected void btnPre_Click(object sender, EventArgs e)
        {
            // ddlPageIndex.Text holds the current page restored from view state; previous is
            // disabled on page 1, so this normally yields at least 1.
            string page = (int.Parse(ddlPageIndex.Text) - 1).ToString();
            string newQueryString = SetQueryString(Request.Url.AbsoluteUri, "page", page);
            Response.Redirect(newQueryString);
        }
        //下一页
        protected void btnNext_Click(object sender, EventArgs e)
        {
            string page = (int.Parse(ddlPageIndex.Text) + 1).ToString();
            string newQueryString = SetQueryString(Request.Url.AbsoluteUri, "page", page);
            Response.Redirect(newQueryString);
        }
        //尾页
        protected void btnEnd_Click(object sender, EventArgs e)
        {
            // The drop-down holds one item per page, so its count is the last page number.
            string page = ddlPageIndex.Items.Count.ToString();
            string newQueryString = SetQueryString(Request.Url.AbsoluteUri, "page", page);
            Response.Redirect(newQueryString);
        }
        #endregion

        #region QueryString替换
        /// <summary>
        /// QueryString替换
        /// <param name="strURL">指定页面绝对路径</param>
        /// <param name="strPar">参数名称</param>
        /// <param name="strNewValue">参数的值</param>
        /// </summary>
        public string SetQueryString(string strURL, string strPar, string strNewValue)
        {
            //首先判断strPar在strURL中是否存在
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(strPar + "=.*", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            // Tests whether the parameter name followed by '=' appears anywhere in the URL,
            // ignoring case.
            if (r.IsMatch(strURL))
            {
                // The pattern requires a trailing '&', meaning another parameter follows, so only
                // that name=value pair is replaced, e.g. ?page=3&kw=x becomes ?page=5&kw=x.
                System.Text.RegularExpressions.Regex r2 = new System.Text.RegularExpressions.Regex(strPar + "=[^&]+&", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (r2.IsMatch(strURL))
                {
                    return r2.Replace(strURL, strPar + "=" + strNewValue + "&");
                }
                else
                {
                    // Here the parameter is the last one, so everything from its name to the end
                    // is replaced, e.g. ?kw=x&page=3 becomes ?kw=x&page=5.
                    return r.Replace(strURL, strPar + "=" + strNewValue);
                }
            }
            else
            {
                // A missing parameter is appended with '&' when a query string already exists,
                // otherwise with '?'.
                if (strURL.IndexOf("?") != -1)
                    return strURL = strURL + "&" + strPar + "=" + strNewValue;
                else
                    return strURL = strURL + "?" + strPar + "=" + strNewValue;
            }
        }
        #endregion

        #region 查询

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            // The keyword is URL-encoded and the current page number is kept; if the filtered
            // result has fewer pages, Page_Load redirects to the last one.
            string newQueryString = SetQueryString(Request.Url.AbsoluteUri, "kw", Server.UrlEncode(txtKW.Text));
            Response.Redirect(newQueryString);
        }

        protected void txtKW_TextChanged(object sender, EventArgs e)
        {
            // Same redirect as the search button, raised when a changed text box value is posted.
            string newQueryString = SetQueryString(Request.Url.AbsoluteUri, "kw", Server.UrlEncode(txtKW.Text));
            Response.Redirect(newQueryString);
        }

        #endregion

        private ArrayList GetSelectionID()
        {
            //  创建一个动态数组
            ArrayList array = new ArrayList();
            // Checkbox states come from the posted form data for the rows rendered on the current
            // page.
            for (int i = 0; i < gView.Rows.Count; i++)
            {
                CheckBox ck = (CheckBox)gView.Rows[i].FindControl("CheckBox1");

                // 选中为真
                if (ck.Checked)
                {
                    array.Add(ck.Text);
                }
            }
            return array;
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            int ID = 0;
            MyMusic.BLL.Comment bll = new MyMusic.BLL.Comment();
            //遍历分类全部的ID
            foreach (string strID in GetSelectionID())
            {
                ID = int.Parse(strID);
                // An ID of 0 is skipped; text that is not numeric makes int.Parse throw.
                if (ID != 0)
                {
                    bll.Delete(ID);
                }
            }
            // Returning with the same query string keeps page and kw, so the list reloads where
            // the user was.
            Response.Redirect("Admin_Comment.aspx?"+ Request.QueryString.ToString());
        }
    }
}
