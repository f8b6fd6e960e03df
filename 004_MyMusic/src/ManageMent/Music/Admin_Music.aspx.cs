/*
 * Admin listing of the Music table, 20 rows per page, filterable by singer (sid), album (spid),
 * singer type (stid) and name keyword (kw), all carried in the query string. Pager and search
 * handlers rewrite the URL with SetQueryString and redirect, and Page_Load applies the filters on
 * the next GET. gView_RowDataBound replaces album and singer IDs with linked names and language
 * codes with text. It also stores each row's MusicID in the Text of CheckBox1, and GetSelectionID
 * reads those values back so Button1 can delete the checked tracks and ddlBangList can add them to
 * a chart list. PrepareInterface binds singer types to Repeater1 and builds strStlist.
 */
using System;
using System.Data;
using System.Collections;
using MyMusic.DBUtility;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace MyMusic.ManageMent.Music
{
    public class Admin_Music : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox txtKW;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.WebControls.GridView gView;
        protected System.Web.UI.WebControls.Label lblInfo;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.DropDownList ddlBangList;
        protected System.Web.UI.WebControls.DropDownList ddlPageIndex;
        protected System.Web.UI.WebControls.Button btnFrist;
        protected System.Web.UI.WebControls.Button btnPre;
        protected System.Web.UI.WebControls.Button btnNext;
        protected System.Web.UI.WebControls.Button btnEnd;
        protected System.Web.UI.WebControls.Repeater Repeater1;

        /// <summary>
        /// These BLL and model instances are shared by every row in gView_RowDataBound; sModel and
        /// spModel are overwritten for each row.
        /// </summary>
        private BLL.Singer sBll = new BLL.Singer();
        private Model.Singer sModel = new Model.Singer();
        private BLL.Special spBll = new BLL.Special();
        private Model.Special spModel = new Model.Special();
        /// <summary>
        /// 返回记录总数，主要用于分页
        /// </summary>
        protected int RecordCount = 0;
        /// <summary>
        /// 返回分页总数
        /// </summary>
        protected int PageCount = 0;
        protected string nowFileName = "";
        /// <summary>
        /// Holds one filter URL per singer type, separated by "|"; it is appended to in
        /// PrepareInterface, which runs once per request.
        /// </summary>
        public string strStlist = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on postbacks too, so Repeater1 is rebound on every request.
            PrepareInterface();
            nowFileName = Request.FilePath + "?page=1";
            if (!Page.IsPostBack)
            {
                // The chart dropdown is bound only on the first GET, not on postbacks.
                PageInit();
                if (!string.IsNullOrEmpty(Request.QueryString["page"]))
                {
                    string page = "";
                    page = Request.QueryString["page"].ToString();
                    string tbname = "Music";
                    string FieldKey = "ID";
                    // int.Parse throws on non-numeric text.
                    int PageCurrent = int.Parse(page);
                    int PageSize = 20;
                    string FieldShow = " ID as '编号',MusicID as '歌曲ID',MusicName as '歌曲名称',SpecialID as '专辑名称',SingerID as '所属歌手',Language as '语种',CodeType as '音乐格式',CreateDate as '添加日期',IsLocal as '是否本地数据',MusicID as '操作'";
                    string FieldOrder = "ID DESC";
                    string Where = " 1=1 ";
                    string sid = "";
                    string spid = "";
                    string stid = "";
                    if (Request.QueryString["sid"] != null)//判断是否按歌手ID查询
                    {
                        sid = Common.Utils.ChkSQL(Request.QueryString["sid"].Trim());
                        // ToSqlInt turns any non-integer value into 0, so sid=abc filters on
                        // SingerID=0.
                        Where += string.Format(" AND SingerID={0}", ToSqlInt(sid));
                    }
                    if (Request.QueryString["spid"] != null)//判断是否按专辑ID查询
                    {
                        spid = Common.Utils.ChkSQL(Request.QueryString["spid"].Trim());
                        Where += string.Format(" AND SpecialID={0}", ToSqlInt(spid));
                    }
                    if (Request.QueryString["stid"] != null)//判断是否按歌手树ID查询
                    {
                        stid = Common.Utils.ChkSQL(Request.QueryString["stid"].Trim());
                        Where += string.Format(" AND SingerTypeID={0}", ToSqlInt(stid));
                    }
                    string searchByName = "";
                    if (Request.QueryString["kw"] != null)
                    {
                        searchByName = Request.QueryString["kw"].ToString();
                        this.txtKW.Text = searchByName;
                        // Single quotes are doubled before the keyword is inlined into the LIKE
                        // clause.
                        Where += string.Format(" AND MusicName like '%{0}%'", searchByName.Replace("'", "''"));
                    }

                    //开始分页
                    DataSet musiclist = function_PageView(tbname, FieldKey, PageCurrent, PageSize, FieldShow, FieldOrder, Where, out RecordCount, out PageCount);
                    // A page past the end is sent to the last page, e.g. 45 records at 20 per page
                    // with page=9 redirects to page=3.
                    if (musiclist.Tables[0].Rows.Count == 0 && RecordCount != 0)
                    {
                        Response.Redirect(SetQueryString(Request.Url.AbsoluteUri, "page", PageCount.ToString()));
                        Response.End();
                    }
                    //加载下拉菜单
                    for (int i = 0; i < PageCount; i++)
                    {
                        System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem("第 " + (i + 1).ToString() + "页", (i + 1).ToString());
                        ddlPageIndex.Items.Add(li);
                    }
                    ddlPageIndex.Text = page;
                    if (page == "1")
                    {
                        btnFrist.Enabled = false;
                        btnPre.Enabled = false;
                    }
                    // Compares strings, so page "3" with 3 dropdown items is treated as the last
                    // page.
                    if (page == ddlPageIndex.Items.Count.ToString())
                    {
                        btnNext.Enabled = false;
                        btnEnd.Enabled = false;
                    }
                    // With no records the dropdown has no items, so every pager control is
                    // disabled.
                    if (RecordCount == 0)
                    {
                        btnFrist.Enabled = false;
                        btnPre.Enabled = false;
                        btnNext.Enabled = false;
                        btnEnd.Enabled = false;
                        ddlPageIndex.Enabled = false;
                    }
                    this.gView.DataSource = musiclist;
                    gView.DataBind();
                    if (musiclist.Tables[0].Rows.Count == 0)
                        lblInfo.Text = "<center><font color='red'><b><br />暂时无数据</b></font></center>";
                    else
                    {
                        lblInfo.Text = "";
                    }
                }
                else
                {
                    string urlstr = Request.Url.AbsoluteUri;
                    Response.Redirect(SetQueryString(urlstr, "page", "1"));
                }
            }
        }
        /// <summary>
        /// 准备新页面
        /// </summary>
        private void PrepareInterface()
        {
            btnFrist.ToolTip = "第一页";
            btnNext.ToolTip = "下一页";
            btnPre.ToolTip = "上一页";
            btnEnd.ToolTip = "最后一页";
            btnPre.CssClass = "btnprePage";
            btnNext.CssClass = "btnnextPage";
            BLL.SingerType stp = new BLL.SingerType();
            // The list is read through GetModelListByCache with the condition "1=1"; it feeds both
            // the repeater and the URL string.
            var list = stp.GetModelListByCache(0, "1=1");//获取所有歌手树
            Repeater1.DataSource = list;
            Repeater1.DataBind();
            for (int i = 0; i < list.Count; i++)//拼接查询语句
            {
                // For example, types 3 and 7 give
                // "Admin_Music.aspx?page=1&stid=3|Admin_Music.aspx?page=1&stid=7"; no "|" follows
                // the last entry.
                strStlist += string.Format("Admin_Music.aspx?page=1&stid={0}", list[i].SingerTypeID);
                if (i != list.Count - 1) strStlist += "|";
            }
        }

        /// <summary>
        /// 页面初始化
        /// </summary>
        private void PageInit()
        {
            BLL.BangList bang = new BLL.BangList();
            System.Collections.Generic.List<Model.BangList> blist = bang.GetModelList(" 1=1");
            ddlBangList.DataSource = blist;
            ddlBangList.DataTextField = "BangListName";
            ddlBangList.DataValueField = "BangListID";
            ddlBangList.DataBind();
            // The placeholder at index 0 has value "0", which ddlBangList_SelectedIndexChanged
            // treats as no selection.
            ddlBangList.Items.Insert(0, new System.Web.UI.WebControls.ListItem("请选择榜单", "0"));
        }

        protected void gView_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e)
        {
            gView.PageIndex = e.NewPageIndex;
            gView.DataBind();
        }

        protected void gView_RowDataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
        {
            if ((e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.Header) || (e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow))
            {
                // Grid cells sit one position after the FieldShow columns because of a leading
                // column, so cell 1 is the table ID, cell 2 the MusicID, cells 4 to 6 the album,
                // singer and language, and cell 10 the action column.
                e.Row.Cells[1].Visible = false;//列1隐藏
            }
            if (e.Row.RowIndex >= 0) //确保RowIndex>=0
            {
                System.Web.UI.WebControls.CheckBox cb = (System.Web.UI.WebControls.CheckBox)e.Row.FindControl("CheckBox1");
                // The MusicID is copied into the checkbox text so that GetSelectionID can recover
                // it from the posted-back rows.
                cb.Text = e.Row.Cells[2].Text;//备份音乐ID
                // GridView renders a null or empty field as "&nbsp;", so rows without an album
                // keep that cell unchanged.
                if (e.Row.Cells[4].Text != "&nbsp;")//专辑
                {
                    // int.Parse throws if the cell holds non-numeric text; each row triggers its
                    // own album lookup.
                    int spId = int.Parse(e.Row.Cells[4].Text.Trim());
                    spModel = spBll.GetModelBySpecialID(spId);
                    if (spModel != null)
                    {
                        e.Row.Cells[4].Text = "<a href=\"Admin_Music.aspx?spid=" + spId + "&page=1\">" + spModel.SpecialName + "</a>";
                    }
                    else
                        e.Row.Cells[4].Text = "无专辑";
                }
                if (e.Row.Cells[5].Text != "&nbsp;")//歌手
                {
                    int sId = int.Parse(e.Row.Cells[5].Text.Trim());
                    // Singer names come from the cached lookup; a null result shows the no-singer
                    // text.
                    sModel = sBll.GetModelBySingerIDCache(sId);
                    if (sModel != null)
                        e.Row.Cells[5].Text = "<a href=\"Admin_Music.aspx?sid=" + sId + "&page=1\">" + sModel.SingerName + "</a>";
                    else
                        e.Row.Cells[5].Text = "无歌手";
                }
                if (e.Row.Cells[6].Text != "&nbsp;")//语言
                {
                    // Common.Utils.GetLanguage maps the stored integer code to display text.
                    e.Row.Cells[6].Text = Common.Utils.GetLanguage(int.Parse(e.Row.Cells[6].Text));
                }
                string ID = "";
                string strFile = "Do_Music.aspx";
                ID = e.Row.Cells[2].Text;
                e.Row.Attributes.Add("onmouseover", "this.oldcolor=this.style.backgroundColor;this.style.backgroundColor='infobackground'");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=this.oldcolor");
                // The edit and delete links use the MusicID from cell 2, not the table ID in cell
                // 1.
                e.Row.Cells[10].Text = "<a title=\"编辑\" href=\"Do_Music.aspx?a=edit&id=" + ID + "\">编辑</a>｜<a title=\"删除\" href=\"javascript:if(confirm('确实要删除?'))location='" + strFile + "?a=del&id=" + ID + "'\">删除</a>";
            }
        }

        /// <summary>
        /// 执行分页
        /// </summary>
        /// <param name="tbname"></param>
        /// <param name="FieldKey">表主键</param>
        /// <param name="PageCurrent">当前显示的页数</param>
        /// <param name="PageSize">每页显示的记录数</param>
        /// <param name="FieldShow"></param>
        /// <param name="FieldOrder">排序</param>
        /// <param name="Where">SQL中where后面的语句,不带where</param>
        /// <param name="RecordCount">返回记录总数</param>
        /// <param name="PageCount">返回的页数</param>
        /// <returns></returns>
        private DataSet function_PageView(string tbname, string FieldKey, int PageCurrent, int PageSize, string FieldShow, string FieldOrder, string Where, out int RecordCount, out int PageCount)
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
			    new SqlParameter("@RecordCount",SqlDbType.Int,4)
			};
            parameters[0].Value = tbname;
            parameters[1].Value = FieldKey;
            parameters[2].Value = PageCurrent;
            parameters[3].Value = PageSize;
            parameters[4].Value = FieldShow;
            parameters[5].Value = FieldOrder;
            parameters[6].Value = Where;
            parameters[7].Value = RecordCount;
            DataSet ds = DbHelperSQL.RunProcedure("sp_PageView", parameters, "sp_PageView");
            // Counting with the same Where text keeps RecordCount consistent with the filters
            // applied to the page.
            RecordCount = int.Parse(DbHelperSQL.Query("Select Count(1) From " + tbname + " Where " + Where).Tables[0].Rows[0][0].ToString());
            // Ceiling division, e.g. 45 records at 20 per page gives (45+19)/20 = 3.
            PageCount = (RecordCount + PageSize - 1) / PageSize;
            return ds;
        }

        /// <summary>
        /// 将查询参数转换为整数，无效时为0
        /// </summary>
        private static int ToSqlInt(string value)
        {
            int result;
            // When TryParse fails it sets result to 0, e.g. "12" gives 12 while "12a" or null
            // gives 0, so only an integer is formatted into the Where text.
            int.TryParse(value, out result);
            return result;
        }

        protected void ddlPageIndex_SelectedIndexChanged(object sender, EventArgs e)
        {
            string PageIndex = ddlPageIndex.Text;
            string urlstr = SetQueryString(Request.Url.AbsoluteUri, "page", PageIndex);
            Response.Redirect(urlstr);
        }

        protected void btnFrist_Click(object sender, EventArgs e)
        {
            string PageIndex = "1";
            string urlstr = SetQueryString(Request.Url.AbsoluteUri, "page", PageIndex);
            Response.Redirect(urlstr);
        }

        protected void btnPre_Click(object sender, EventArgs e)
        {
            // Previous page is the current dropdown value minus one; the button is disabled on
            // page 1.
            string PageIndex = (int.Parse(ddlPageIndex.Text) - 1).ToString();
            string urlstr = SetQueryString(Request.Url.AbsoluteUri, "page", PageIndex);
            Response.Redirect(urlstr);
        }

        protected void btnNext_Click(object sender, EventArgs e)
        {
            string PageIndex = (int.Parse(ddlPageIndex.Text) + 1).ToString();
            string urlstr = SetQueryString(Request.Url.AbsoluteUri, "page", PageIndex);
            Response.Redirect(urlstr);
        }

        protected void btnEnd_Click(object sender, EventArgs e)
        {
            // The last page equals the number of dropdown items.
            string PageIndex = ddlPageIndex.Items.Count.ToString();
            string urlstr = SetQueryString(Request.Url.AbsoluteUri, "page", PageIndex);
            Response.Redirect(urlstr);
        }
        /// <summary>
        /// 设置查询字符串
        /// </summary>
        /// <param name="strURL">网址</param>
        /// <param name="strPar">需要修改的值</param>
        /// <param name="strNewValue">修改后给此值赋的值</param>
        /// <returns></returns>
        public string SetQueryString(string strURL, string strPar, string strNewValue)
        {
            Regex reg1 = new Regex(strPar + "=.*", RegexOptions.IgnoreCase);
            // If "name=" appears anywhere, its value is rewritten; otherwise the parameter is
            // appended.
            if (reg1.IsMatch(strURL))
            {
                Regex reg2 = new Regex(strPar + "=[^&]+&", RegexOptions.IgnoreCase);
                if (reg2.IsMatch(strURL))
                {
                    // The parameter is followed by "&", so only its value changes and later
                    // parameters are kept.
                    return reg2.Replace(strURL, strPar + "=" + strNewValue + "&");
                }
                else
                {
                    // The parameter is last, so ".*" replaces everything from it to the end of the
                    // URL.
                    return reg1.Replace(strURL, strPar + "=" + strNewValue);
                }
            }
            else
            {
                // "&" is used when a query string already exists, "?" otherwise.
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
            // The keyword is URL-encoded for the query string; Page_Load reads it back decoded.
            string urlstr = SetQueryString(Request.Url.AbsoluteUri, "kw", Server.UrlEncode(this.txtKW.Text));
            Response.Redirect(urlstr);
            urlstr = null;
        }

        protected void txtKW_TextChanged(object sender, EventArgs e)
        {
            string urlstr = SetQueryString(Request.Url.AbsoluteUri, "kw", Server.UrlEncode(this.txtKW.Text));
            Response.Redirect(urlstr);
            urlstr = null;
        }

        /// <summary>
        /// 从当前页面的选取状态记录表单提交ID
        /// </summary>
        /// <returns></returns>
        private ArrayList GetSelectionID()
        {
            // Collects the MusicID text of each checked row on the current grid page, in row
            // order.
            ArrayList Selection = new ArrayList();

            for (int i = 0; i < this.gView.Rows.Count; i++)
            {
                // Each row's CheckBox1 holds the MusicID in its Text, set during
                // gView_RowDataBound.
                System.Web.UI.WebControls.CheckBox cb = (System.Web.UI.WebControls.CheckBox)this.gView.Rows[i].FindControl("CheckBox1");
                if (cb.Checked == true)
                {
                    Selection.Add(cb.Text);
                }
            }

            return Selection;
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            int MusicID = 0;
            BLL.Music mbll = new BLL.Music();
            foreach (string str in GetSelectionID())
            {
                // int.Parse throws on non-numeric text; rows whose ID parses to 0 are skipped.
                MusicID = int.Parse(str);
                if (MusicID != 0)
                {
                    mbll.DeleteByMusicID(MusicID);
                }
            }
            // Redirects back with the original query string, so the filters and page number
            // survive the delete.
            Response.Redirect("Admin_Music.aspx?" + Request.QueryString.ToString());
        }

        protected void ddlBangList_SelectedIndexChanged(object sender, EventArgs e)
        {
            int bangid = 0;
            int musicid = 0;
            BLL.MusicForBang mfbBLL = new BLL.MusicForBang();
            Model.MusicForBang mfbMODEL = new Model.MusicForBang();
            // The sender is ddlBangList, whose selected value is a BangListID.
            bangid = int.Parse(((System.Web.UI.WebControls.DropDownList)sender).SelectedValue);
            // Choosing the placeholder "0" does nothing and does not redirect.
            if (bangid == 0)
            {
            }
            else
            {
                mfbMODEL.BangListID = bangid;
                foreach (string str in GetSelectionID())
                {
                    musicid = int.Parse(str);
                    // Tracks already in the chosen list are skipped, so repeated submissions add
                    // no duplicates.
                    if (!mfbBLL.Exists(bangid, musicid))
                    {
                        // The same model object is reused for every Add; BangListID is set once
                        // before the loop, and the other three fields are reset for each track.
                        mfbMODEL.MusicID = musicid;
                        // Common.Utils.GenCode supplies a new MfbID for each inserted row.
                        mfbMODEL.MfbID = int.Parse(Common.Utils.GenCode("MusicForBang", "MfbID"));
                        mfbMODEL.CreateDate = DateTime.Now;
                        mfbBLL.Add(mfbMODEL);
                    }
                }
                // Returns to the same filtered page once all checked tracks are processed.
                Response.Redirect("Admin_Music.aspx?" + Request.QueryString.ToString());
            }
        }
    }
}
