/*
 * Handles adding, editing and deleting a singer, with the action chosen by the query-string value
 * a and the record chosen by id. On the first load, PageInit fills the type and initial-letter
 * dropdowns. After that, edit loads the record through BindData, del deletes it and redirects to
 * the list with a script, and add shows a placeholder number and the current time. Button2 posts
 * the form to Edit or Add; both build a Model.Singer from the controls, derive a missing initial
 * letter from the name, save through BLL.Singer and regenerate the singer's static page with
 * CreateHtml.MakeSinger. Photos go to an upload web service whose URL comes from configuration,
 * and the returned address is kept in txtSourceUrl.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using MyMusic.DBUtility;
using MyMusic.AppClass;
namespace MyMusic.ManageMent.Music
{
    public partial class Do_Singer : System.Web.UI.Page
    {
        /// <summary>
        /// Parsed from id on every request, postbacks included, so Edit still knows which record to
        /// update.
        /// </summary>
        int nID;
        /// <summary>
        /// Re-read from the query string on every load, so Button2_Click can choose between Edit
        /// and Add on a postback.
        /// </summary>
        string action;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["a"] != null && Request.QueryString["a"] != "")
            {
                action = Request.QueryString["a"].Trim();
            }
            else
            {
                // This also runs on postbacks without a, but Add ignores txtConsumeID and
                // generates its own SingerID.
                txtConsumeID.Text = "此编号将由系统自动生成";
                txtActDAT.Text = DateTime.Now.ToString();
            }
            if (Request.QueryString["id"] != null)
            {
                // Convert.ToInt32 throws for a non-numeric id.
                nID = Convert.ToInt32(Request.QueryString["id"].ToString());
                // Filled only on the first load, so a postback keeps whatever the box holds.
                if (!IsPostBack) txtConsumeID.Text = nID.ToString();
            }
            if (!IsPostBack)
            {
                // Must run before BindData, because BindData selects dropdown values that have to
                // exist as items already.
                PageInit();
                #region 修改歌手
                if (action == "edit")
                {
                    BindData();
                }
                #endregion
                #region 删除歌手
                if (action == "del")
                {
                    BLL.Singer singerbll = new BLL.Singer();
                    // Deletes the record, then writes a script that shows an alert and replaces
                    // the page with the list, so the user does not stay on the delete URL.
                    singerbll.Delete(nID);
                    Response.Write("<script>alert('删除成功');window.location.replace('Admin_Singer.aspx');</script>");
                }
                #endregion                
                #region 添加歌手
                if (action == "add")
                {
                    txtConsumeID.Text = "此编号将由系统自动生成";
                    txtActDAT.Text = DateTime.Now.ToString();
                }
                #endregion
                Button2.ToolTip = "提交";
            }  

        }
        #region 上传图片
        //上传图片
        protected void btnUpload_Click(object sender, EventArgs e)
        {
            // FileName is empty when no file was chosen in the upload control.
            if (fu.FileName != "" && fu.PostedFile != null)   //检查路径是否为空
            {
                // UploadImg returns "ok|address" on success and a plain message otherwise, so a
                // "|" past position 0 marks success.
                lblUpStatus.Text = UploadImg(fu.PostedFile);
                if (lblUpStatus.Text.IndexOf("|") > 0)       //判断上传是否成功
                {
                    string strPostFile = lblUpStatus.Text;
                    string[] fields = strPostFile.Split('|');
                    // An address that itself contains "|" would produce more than two fields and
                    // is reported as an upload error.
                    if (fields.Length == 2)
                    {
                        // Runs before txtSourceUrl is overwritten, so it removes the previous
                        // photo rather than the new one.
                        Deleteimg();                                //执行删除函数
                        this.txtSourceUrl.Text = fields[1];         //获得上传图片的地址
                        lblUpStatus.ForeColor = System.Drawing.Color.Blue;
                        lblUpStatus.Text = string.Format("<a href=\"{0}\" target=\"_blank\"><font color=\"blue\">浏览</font></a>", this.txtSourceUrl.Text);
                    }
                    else
                    {
                        lblUpStatus.ForeColor = System.Drawing.Color.Red;
                        lblUpStatus.Text = "上传错误";
                    }
                }
            }
            else//路径为空
            {
                lblUpStatus.ForeColor = System.Drawing.Color.Red;
                lblUpStatus.Text = "请先选择一个文件";
            }
        }
        //上传   返回信息
        public string UploadImg(HttpPostedFile file)
        {
            //上传服务器
            string strServiceUrl = System.Configuration.ConfigurationSettings.AppSettings["WebReference.UploadService"];
            // ObjDir is the target folder name, passed to the upload service both for saving here
            // and for deleting in Deleteimg.
            string ObjDir = System.Configuration.ConfigurationSettings.AppSettings["UploadimgPath"];
            string strFileNameExt = "";                   //可用来在判断文件格式
            string strFilePath = "";                        //文件路径
            string strAllowFileExt = ".jpg,.gif,.jpeg";     //允许的文件格式
            strFileNameExt = Path.GetExtension(file.FileName).ToLower();//获取扩展名
            // Extensions are lower-cased first, so photo.JPG is accepted, while photo.png or a
            // name with no extension returns the "only these types" message.
            if (strFileNameExt == "" || strAllowFileExt.IndexOf(strFileNameExt) < 0) return "只能上传" + strAllowFileExt + "类型的文件";
            Stream stream = file.InputStream;                       //得到指向上传文件的Stream（流）
            // The whole file is read into memory as one array of ContentLength bytes before it is
            // sent to the service.
            Byte[] upBytes = new byte[file.ContentLength];          //动态的定义一个和上传文件大小一样的Byte（字节）数组，用以给存储上传文件的内容
            stream.Read(upBytes, 0, file.ContentLength);
            stream.Close();
            MyMusic.UploadService.UploadService upload = new MyMusic.UploadService.UploadService();  //图片上传WEB服务
            upload.Url = strServiceUrl;
            // FileName may include the client's path; only the text after the last backslash is
            // kept, so C:\pics\a.jpg becomes a.jpg.
            string uploadFileName = file.FileName.Substring(file.FileName.LastIndexOf("\\") + 1);  //获取文件全名
            string OutFile = upload.Upload(upBytes, uploadFileName, ObjDir);
            // The service returns a path starting with "/" when it saved the file; any other reply
            // is passed back as the message text.
            if (!OutFile.StartsWith("/")) return OutFile;                  //上传服务未保存文件时返回其提示
            // Cuts the service URL after its last "/" and appends the returned path. A service URL
            // ending in /svc/Upload.asmx and a reply of /img/a.jpg give .../svc/img/a.jpg.
            strFilePath = strServiceUrl.Substring(0, strServiceUrl.LastIndexOf("/")) + OutFile;    //得到文件路径
            return "ok|" + strFilePath;
        }
        //删除上传图片
        private void Deleteimg()
        {
            // In delete mode the photo address comes from the stored SingerPhoto of record nID;
            // otherwise it comes from the address currently in txtSourceUrl.
            if (Request.QueryString["a"] == "del")
            {
                SqlDataReader dr = DbHelperSQL.ExecuteReader(string.Format("Select SingerPhoto From [Singer] where ID={0}", nID));
                dr.Read();
                string OutFile = dr[0].ToString();
                if (OutFile != "")
                {
                    string strServiceUrl = System.Configuration.ConfigurationSettings.AppSettings["WebReference.UploadService"];
                    string ObjDir = System.Configuration.ConfigurationSettings.AppSettings["UploadimgPath"];
                    try
                    {
                        MyMusic.UploadService.UploadService upload = new MyMusic.UploadService.UploadService();
                        upload.Url = strServiceUrl;
                        // Only the file name after the last "/" is sent, together with ObjDir. Any
                        // exception from the service is swallowed, so a failed delete does not
                        // stop the upload.
                        upload.Delete(ObjDir, OutFile.Substring(OutFile.LastIndexOf("/") + 1));
                    }
                    catch (Exception ex) { }
                }
                // The reader is closed only after the stored photo name has been read and the
                // delete attempted.
                dr.Close();
            }
            else
            {
                if (this.txtSourceUrl.Text != "")
                {
                    string strServiceUrl = System.Configuration.ConfigurationSettings.AppSettings["WebReference.UploadService"];
                    string ObjDir = System.Configuration.ConfigurationSettings.AppSettings["UploadimgPath"];
                    try
                    {
                        MyMusic.UploadService.UploadService upload = new MyMusic.UploadService.UploadService();
                        upload.Url = strServiceUrl;
                        upload.Delete(ObjDir, this.txtSourceUrl.Text.Substring(this.txtSourceUrl.Text.LastIndexOf("/") + 1));
                    }
                    catch (Exception ex) { }
                }
            }
        }
        #endregion

        #region 初始化下拉列表


        /// <summary>
        /// Binds singer types by name and ID. Then it adds the initial-letter choices, where each
        /// item's text and value are the same: "0-9", A to Z, and one final option. Last, it
        /// inserts the prompt item with value "0" at the top, which Edit and Add treat as "derive
        /// the letter from the name".
        /// </summary>
        private void PageInit()
        {
            //显示歌手类型
            BLL.SingerType bll = new BLL.SingerType();
            List<Model.SingerType> lstModel = bll.GetModelList(" 1=1");

            ddlSingerType.DataSource = lstModel;
            ddlSingerType.DataTextField = "SingerTypeName";
            ddlSingerType.DataValueField = "SingerTypeID";
            ddlSingerType.DataBind();

            ddlDefaultCode.Items.Add("0-9");
            ddlDefaultCode.Items.Add("A");
            ddlDefaultCode.Items.Add("B");
            ddlDefaultCode.Items.Add("C");
            ddlDefaultCode.Items.Add("D");
            ddlDefaultCode.Items.Add("E");
            ddlDefaultCode.Items.Add("F");
            ddlDefaultCode.Items.Add("G");
            ddlDefaultCode.Items.Add("H");
            ddlDefaultCode.Items.Add("I");
            ddlDefaultCode.Items.Add("J");
            ddlDefaultCode.Items.Add("K");
            ddlDefaultCode.Items.Add("L");
            ddlDefaultCode.Items.Add("M");
            ddlDefaultCode.Items.Add("N");
            ddlDefaultCode.Items.Add("O");
            ddlDefaultCode.Items.Add("P");
            ddlDefaultCode.Items.Add("Q");
            ddlDefaultCode.Items.Add("R");
            ddlDefaultCode.Items.Add("S");
            ddlDefaultCode.Items.Add("T");
            ddlDefaultCode.Items.Add("U");
            ddlDefaultCode.Items.Add("V");
            ddlDefaultCode.Items.Add("W");
            ddlDefaultCode.Items.Add("X");
            ddlDefaultCode.Items.Add("Y");
            ddlDefaultCode.Items.Add("Z");
            ddlDefaultCode.Items.Add("其他");
            ListItem item = new ListItem("请选择首字母", "0");
            ddlDefaultCode.Items.Insert(0, item);
        }
        #endregion


        #region 绑定数据

        /// <summary>
        /// Copies the record nID into the controls. Stored &lt;br&gt; tags in Remark are turned
        /// back into newlines for the text box.
        /// </summary>
        protected void BindData()
        {
            BLL.Singer bll = new BLL.Singer();
            Model.Singer model = bll.GetModel(nID);
            this.txtSubject.Text = model.SingerName;
            this.txtConsumeID.Text = model.SingerID.ToString();
            this.txtActDAT.Text = model.CreateDate.ToString();
            this.txtSourceUrl.Text = model.SingerPhoto;
            this.txtRemark.Text = model.Remark.Replace("<br>", "\n");
            // The stored code is trimmed so it matches a dropdown item value exactly.
            ddlDefaultCode.SelectedValue = model.DefaultCode.Trim();
            this.txtEnName.Text = model.SingerEnName;
            ddlSingerType.SelectedValue = model.SingerTypeID.ToString();//歌手类型

        }
        #endregion

        #region 编辑歌手
        /// <summary>
        /// Overwrites record nID with the form values. SingerID comes from the text box filled by
        /// BindData, and the photo address is taken from txtSourceUrl without ChkSQL.
        /// </summary>
        protected void Edit()
        {
            BLL.Singer bll = new BLL.Singer();
            Model.Singer model = new Model.Singer();
            model.SingerPhoto = this.txtSourceUrl.Text.Trim();
            model.SingerName = Common.Utils.ChkSQL(this.txtSubject.Text.Trim());
            model.SingerEnName = Common.Utils.ChkSQL(this.txtEnName.Text.Trim());
            model.SingerID = Convert.ToInt32(txtConsumeID.Text.Trim());
            model.SingerTypeID = int.Parse(ddlSingerType.SelectedValue);
            model.DefaultCode = Common.Utils.ChkSQL(this.ddlDefaultCode.SelectedValue.Trim().ToUpper());
            // Value "0" is the prompt item. In that case the letter comes from Utility.GetPYChar
            // on the name's first character, and an empty name makes Substring(0, 1) throw.
            if (string.IsNullOrEmpty(model.DefaultCode) || model.DefaultCode == "0")
            {
                //自动获取该歌手姓名的首字母
                model.DefaultCode = Utility.GetPYChar(model.SingerName.Substring(0, 1)).ToUpper();
            }
            model.Remark = Common.Utils.ChkSQL(this.txtRemark.Text);
            model.ID = nID;
            bll.Update(model);
            CreateHtml ch = new CreateHtml();
            // After the update, the static page is regenerated for the singer's SingerID (a
            // nullable value, read through .Value).
            ch.MakeSinger(model.SingerID.Value);//生成静态页
            Response.Write("<script>alert('修改成功');window.location.replace('Admin_Singer.aspx');</script>");
        }
        #endregion

        #region 添加歌手
        /// <summary>
        /// Builds a new record with a SingerID from Common.Utils.GenCode, counters Buck, Hold and
        /// ShowNum set to 0, and the current time as CreateDate.
        /// </summary>
        protected void Add()
        {
            BLL.Singer bll = new BLL.Singer();
            Model.Singer model = new Model.Singer();
            model.SingerPhoto = this.txtSourceUrl.Text.Trim();
            model.SingerName = Common.Utils.ChkSQL(this.txtSubject.Text.Trim());
            model.SingerEnName = Common.Utils.ChkSQL(this.txtEnName.Text.Trim());
            model.SingerID = Convert.ToInt32(Common.Utils.GenCode("Singer", "SingerID"));
            model.SingerTypeID = int.Parse(ddlSingerType.SelectedValue);
            model.DefaultCode = Common.Utils.ChkSQL(this.ddlDefaultCode.SelectedValue.Trim().ToUpper());
            if (string.IsNullOrEmpty(model.DefaultCode)||model.DefaultCode=="0")
            {
                //自动获取该歌手姓名的首字母
                model.DefaultCode = Utility.GetPYChar(model.SingerName.Substring(0, 1)).ToUpper();
            }
            
            model.Remark = Common.Utils.ChkSQL(this.txtRemark.Text);
            model.Buck = 0;
            model.Hold = 0;
            model.ShowNum = 0;
            model.CreateDate = DateTime.Now;
            // Duplicates are checked by singer name only. If the name exists, nothing is saved and
            // the script reports it and returns to the list.
            if (!bll.Exists(model.SingerName))
            {
                bll.Add(model);
                CreateHtml ch = new CreateHtml();
                ch.MakeSinger(model.SingerID.Value);//生成静态页
                Response.Write("<script>alert('添加成功');window.location.replace('Admin_Singer.aspx');</script>");
            }
            else
            {
                Response.Write("<script>alert('数据库中已存在此歌手,不可重复添加');window.location.replace('Admin_Singer.aspx');</script>");
            }
        }
        #endregion

        /// <summary>
        /// Any action other than edit, including a missing one, submits as Add.
        /// </summary>
        protected void Button2_Click(object sender, EventArgs e)
        {
            if (action == "edit")
                Edit();
            else
                Add(); 
        }
    }
}
