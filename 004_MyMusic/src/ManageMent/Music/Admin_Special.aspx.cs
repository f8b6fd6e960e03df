/*
 * Lists albums from the Special table in a paged admin grid. The list can be filtered by singer
 * (sid), singer type (stid) and name keyword (kw), and it offers recommendation labels, edit and
 * delete links, and bulk deletion of checked rows. Navigation and search rewrite the query string
 * with SetQueryString and redirect. Page_Load reads the query string back and queries through
 * function_PageView. PrepareInterface binds the singer types to Repeater1 and builds strStlist on
 * every request. gView_RowDataBound looks up singer names and recommendation status per row
 * through the shared BLL fields.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Common;
using System.Data.SqlClient;
using MyMusic.DBUtility;


namespace MyMusic.ManageMent.Music
{
    public partial class Admin_Special : System.Web.UI.Page
    {
        /// <summary>
        /// Set through function_PageView's out parameters when the list is queried. Both remain 0
        /// on postbacks.
        /// </summary>
        protected int RecordCount = 0; //总记录
        protected int PageCount = 0; //总页数

        protected string nowFileName = "";
        /// <summary>
        /// Shared by every gView_RowDataBound call in a request. sModel is overwritten with each
        /// row's singer lookup.
        /// </summary>
        BLL.Singer sBll = new BLL.Singer();
        Model.Singer sModel = new Model.Singer();
        BLL.CommendObj cBll = new BLL.CommendObj();

        /// <summary>
        /// Pipe-separated filter URLs, one per singer type, built in PrepareInterface. A new page
        /// object handles each request, so the string starts empty every time.
        /// </summary>
        public string strStlist = "";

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
                    string tbname = "Special"; //表名
                    string FieldKey = "ID"; //主键
                    // int.Parse throws on a non-numeric page value. A page past the end is
                    // redirected after the query.
                    int PageCurrent = int.Parse(pageIndex); //当前页
                    int PageSize = 18; //每页输出
                    string FieldShow = " ID as '编号',SpecialID as '专辑ID',SpecialName as '专辑名称',SingerID as '所属歌手',SpecialID as '是否推荐',Language as '语种',Issue as '发行公司',IssuingDate as '发行日期',SpecialStyle as '曲风',ID as '操作'"; //显示列(*显示全部列) 
                    string FieldOrder = "ID DESC"; //排序字段
                    string Where = " 1=1 "; //查询条件,(注意: 不要加 where)
                    #region 搜索
                    //搜索
                    string sid = "";
                    if (Request.QueryString["sid"] != null)
                    {
                        sid = Utils.ChkSQL(Request.QueryString["sid"].Trim());
                        int sidValue;
                        // TryParse leaves 0 when the text is not a number, so sid=abc filters on
                        // SingerID=0 instead of failing. The parsed integer, not the raw text, is
                        // written into the clause.
                        int.TryParse(sid, out sidValue);
                        Where += string.Format(" AND SingerID={0}", sidValue);
                    }
                    // stid is handled the same way and is ANDed with sid, so both filters can
                    // apply together.
                    if (Request.QueryString["stid"] != null)
                    {
                        string stid = Utils.ChkSQL(Request.QueryString["stid"].Trim());
                        int stidValue;
                        int.TryParse(stid, out stidValue);
                        Where += string.Format(" AND SingerTypeID={0}", stidValue);
                    }
                    string KW = "";
                    if (Request.QueryString["kw"] != null)
                    {
                        KW = Request.QueryString["kw"].ToString();
                        this.txtKW.Text = KW;
                        // Doubling single quotes keeps a quote in the keyword inside the LIKE
                        // string literal. All three filters also feed the COUNT query, so the page
                        // count reflects the filtered rows.
                        Where += string.Format(" AND SpecialName like '%{0}%'", KW.Replace("'", "''"));
                    }


                    #endregion
                    DataSet ds = function_PageView(tbname, FieldKey, PageCurrent, PageSize, FieldShow, FieldOrder, Where, out RecordCount, out PageCount);
                    // A page number past the end comes back with no rows but a non-zero total. The
                    // browser is then sent to the last page, with sid, stid and kw kept in the
                    // query string.
                    if (ds.Tables[0].Rows.Count == 0 && RecordCount != 0)
                    {
                        Response.Redirect(SetQueryString(Request.Url.AbsoluteUri, "page", PageCount.ToString()));
                        Response.End();
                    }
                    // One item per page, valued from "1" upward. For example, 50 matching albums
                    // at 18 per page give (50 + 17) / 18 = 3 items, and btnEnd_Click uses that
                    // count as the last page.
                    for (int i = 0; i < PageCount; i++)
                    {
                        ListItem myitem = new ListItem("第 " + (i + 1).ToString() + "页", (i + 1).ToString());
                        ddlPageIndex.Items.Add(myitem);
                    }
                    ddlPageIndex.Text = pageIndex;
                    // The first-page and last-page checks are separate, so a single page of
                    // results disables all four buttons.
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
                    // With no matches PageCount is 0 and the dropdown is empty, so navigation is
                    // turned off.
                    if (RecordCount == 0) //无记录 
                    {
                        btnFrist.Enabled = false;
                        btnPre.Enabled = false;
                        btnNext.Enabled = false;
                        btnEnd.Enabled = false;
                        ddlPageIndex.Enabled = false;
                    }
                    // gView_RowDataBound rewrites each row's cells during this DataBind.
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
                    // The follow-up request carries page=1, so the listing branch above handles
                    // it.
                    Response.Redirect(SetQueryString(url, "page", "1")); //指定包含使用的一级页数，可以修改为你需要默认的路径跳转页 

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

            // Runs on every request, postbacks included, so Repeater1 and strStlist are rebuilt
            // each time.
            BLL.SingerType bll = new BLL.SingerType();

            List<Model.SingerType> modelList = bll.GetModelListByCache(0, "1=1");

            Repeater1.DataSource = modelList;
            Repeater1.DataBind();
            // Pipes go between entries but not after the last. Types with IDs 1 and 3 give
            // "Admin_Special.aspx?page=1&stid=1|Admin_Special.aspx?page=1&stid=3", and no types
            // give an empty string.
            for (int i = 0; i < modelList.Count; i++)
            {
                strStlist += string.Format("Admin_Special.aspx?page=1&stid={0}",modelList[i].SingerTypeID);
                if (i != modelList.Count -1)
                    strStlist += "|";
            }
        }

        protected void gView_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gView.PageIndex = e.NewPageIndex;
            gView.DataBind();
        }
        /// <summary>
        /// Cells 1 to 10 follow the ten FieldShow columns in order: ID, SpecialID, name, SingerID,
        /// SpecialID again for the recommendation label, language, issuer, issue date, style, and
        /// ID for the action links.
        /// </summary>
        protected void gView_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header || e.Row.RowType == DataControlRowType.DataRow)
            {

                // The hidden ID cell keeps its Text, which the edit and delete links read below.
                e.Row.Cells[1].Visible = false;//在绑定数据之前隐藏列
            }
            if (e.Row.RowIndex >= 0)
            {
                CheckBox ck1 = (CheckBox)e.Row.FindControl("CheckBox1");
                // The checkbox text is the SpecialID from cell 2, not the row ID, so
                // GetSelectionID and Button1_Click work with SpecialIDs.
                ck1.Text = e.Row.Cells[2].Text;
                // GridView renders null or empty values as "&nbsp;", so this check keeps int.Parse
                // away from rows that have no singer.
                if (e.Row.Cells[4].Text != "&nbsp;")
                {
                    int singerid = int.Parse(e.Row.Cells[4].Text.Trim());
                    // A cached lookup by SingerID. A found singer becomes a link that filters this
                    // same list by sid, and an unknown ID shows the no-singer text.
                    sModel = sBll.GetModelBySingerIDCache(singerid);
                    if (sModel != null)
                        e.Row.Cells[4].Text = "<a href=\"Admin_Special.aspx?sid=" + singerid + "&page=1\">" + sModel.SingerName + "</a>";
                    else
                        e.Row.Cells[4].Text = "无歌手";
                }

                if (e.Row.Cells[5].Text != "&nbsp;")
                {
                    int specialID = int.Parse(e.Row.Cells[5].Text);
                    // The label's colour and text depend on this check. The span id and the
                    // DoCommend argument both carry the SpecialID, so a page script can find the
                    // label for that album.
                    if (cBll.Exists(2, specialID))
                    {
                        e.Row.Cells[5].Text = "<span id=\"SpecialCommend_" + specialID + "\" style=\"cursor:pointer\" onClick=\"javascript:DoCommend('" + specialID + "')\"><font color=\"#60b1ef\">已推荐</font></span>";
                    }
                    else
                    {
                        e.Row.Cells[5].Text = "<span id=\"SpecialCommend_" + specialID + "\" style=\"cursor:pointer\" onClick=\"javascript:DoCommend('" + specialID + "')\"><font color=\"#ef9c60\">未推荐</font></span>";
                    }
                }

                if (e.Row.Cells[6].Text != "&nbsp;")
                {
                    // The stored language number is replaced with the text Utils.GetLanguage
                    // returns for it.
                    e.Row.Cells[6].Text = Utils.GetLanguage(int.Parse(e.Row.Cells[6].Text));
                }

                string ID = "";
                string strFile = "Do_Special.aspx";
                ID = e.Row.Cells[1].Text;


                e.Row.Attributes.Add("onmouseover", "this.oldcolor=this.style.backgroundColor;this.style.backgroundColor='infobackground'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=this.oldcolor");
                // The edit and delete links use the row ID from cell 1, while the bulk delete uses
                // the SpecialID.
                e.Row.Cells[10].Text = "<a title=\"编辑\" href=\"Do_Special.aspx?a=edit&id=" + ID + "\">编辑</a>｜" +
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
            // The rows come from sp_PageView, and the total comes from a separate COUNT query over
            // the same table and Where text. @RecordCount is only sent in, as 0.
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


            DataSet ds = DbHelperSQL.RunProcedure("sp_PageView", prams, "sp_PageView");
            // Rows[0][0] of the COUNT result is the number of rows that match every filter in
            // Where.
            RecordCount = int.Parse(DbHelperSQL.Query("Select Count(1) From " + tbname + " Where " + Where + "").Tables[0].Rows[0][0].ToString());
            // Ceiling division: 19 rows at 18 per page give 2 pages, and 0 rows give 0.
            PageCount = (RecordCount + PageSize - 1) / PageSize;
            return ds;
        }

        /// <summary>
        /// Each navigation handler only rewrites "page" and redirects, so sid, stid and kw stay in
        /// the URL.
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
            // Based on the dropdown value that Page_Load set to the requested page.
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
            // The dropdown holds one item per page, so its count is the last page number.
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

            // This only tests whether the parameter name followed by "=" occurs anywhere. Its
            // match extends to the end of the URL.
            System.Text.RegularExpressions.Regex RegexObj = new System.Text.RegularExpressions.Regex(strPar + "=.*", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            if (RegexObj.IsMatch(strURL))
            {
                System.Text.RegularExpressions.Regex RegexObj2 = new System.Text.RegularExpressions.Regex(strPar + "=[^&]+&", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // A value followed by "&" is replaced alone. For example, x.aspx?page=4&sid=7 with
                // page set to 1 becomes x.aspx?page=1&sid=7.
                if (RegexObj2.IsMatch(strURL))
                {
                    strReturn = RegexObj2.Replace(strURL, strPar + "=" + strNewValue + "&");
                }
                else
                {
                    // The parameter is last, so everything from its name onward is replaced. For
                    // example, x.aspx?sid=7&page=4 becomes x.aspx?sid=7&page=1.
                    strReturn = RegexObj.Replace(strURL, strPar + "=" + strNewValue);
                }
            }
            else
            {
                // A parameter that is not present is appended with "&" when a query string exists,
                // and with "?" otherwise.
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
            // The keyword is URL-encoded and combined with any sid or stid already in the URL. The
            // current page is kept, and Page_Load moves to the last page if the filtered list is
            // shorter.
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


        /// <summary>
        /// Collects the SpecialID text of each checked checkbox on the current grid page. Page_Load
        /// binds the grid only when the request is not a postback, so this relies on the text set
        /// in gView_RowDataBound still being there when the delete button posts back.
        /// </summary>
        ArrayList GetSelectionID()
        {
            ArrayList al = new ArrayList();
            for (int i = 0; i < gView.Rows.Count; i++)
            {
                CheckBox ck1 = (CheckBox)gView.Rows[i].FindControl("CheckBox1");
                if (ck1.Checked)
                {
                    al.Add(ck1.Text);
                }
            }
            return al;
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            int id = 0;
            BLL.Special specialBLL = new BLL.Special();
            foreach (string s in GetSelectionID())
            {
                // Non-numeric checkbox text makes int.Parse throw, and an ID of 0 is skipped.
                id = int.Parse(s);
                if (id != 0)
                {
                    specialBLL.DeleteBySpecialID(id);
                }
            }
            // Redirecting with the same query string keeps the page and filters. If the deletions
            // leave the current page empty, Page_Load's past-end check moves to the new last page.
            Response.Redirect("Admin_Special.aspx?" + Request.QueryString.ToString());
        }
    }
}
