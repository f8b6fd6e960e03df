/*
 * Runs a database install wizard whose stage comes from the "step" request value. Page_Load parses
 * that value into nStep, sends every request except step 5 to step 5 once the InstallLock setting
 * is "true", and then acts on the step. Step 2 builds a connection string from the submitted
 * fields, tests it, saves it encrypted under ConnectionString and creates the first manager
 * account before redirecting to step 3. Step 3 seeds default singer types and charts through
 * InitData, which records progress in nProssStr. Step 4 sets InstallLock, which closes the wizard
 * for later requests.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MyMusic.Model;
using MyMusic.AppClass;
using MyMusic.DBUtility;
using Common;

namespace MyMusic.Install
{
    public partial class Default : System.Web.UI.Page
    {

        /// <summary>
        /// Current wizard step; stays 0 when the request carries no step value.
        /// </summary>
        public int nStep = 0;
        /// <summary>
        /// HTML progress log built by InitData, one line per inserted record, each ending in
        /// "&lt;BR&gt;" plus CRLF; public so it can be read outside the class.
        /// </summary>
        public string nProssStr = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // The empty check avoids parsing a missing value, but a non-numeric value such as
            // "step=abc" still makes int.Parse throw a FormatException.
            if (Utility.GetRequest("step") != "")
            {
                nStep = int.Parse(Utility.GetRequest("step"));
            }

            //已安装时不再执行安装步骤
            string installLock = ConfigHelper.GetConfigValue("InstallLock");
            // Step 5 is left out of the check because redirecting step 5 to itself would loop
            // forever. The null test keeps an absent InstallLock key from throwing on ToLower.
            if (nStep != 5 && installLock != null && installLock.ToLower() == "true")
            {
                Response.Redirect("Default.aspx?step=5");
                return;
            }

            switch (nStep)
            {
                case 0:
                    {
                        //判断是否已安装
                        if (ConfigHelper.GetConfigValue("InstallLock").ToLower() == "true")
                        {
                            Response.Redirect("Default.aspx?step=5");
                        }
                        break;
                    }
                // Step 1 has no server-side work here.
                case 1:
                    break;
                case 2:
                    {
                        //连接数据库
                        if (Utility.GetRequest("action") != "")
                        {
                            // Any missing field, or password1 and password2 differing (for example
                            // "abc" against "abd"), ends the request silently with no message, so
                            // the page simply renders again.
                            if (Utility.GetRequest("username") == "") return;
                            if (Utility.GetRequest("password1") == "") return;
                            if (Utility.GetRequest("password2") == "") return;
                            if (Utility.GetRequest("password2") != Utility.GetRequest("password1")) return;

                            // The four form values are placed into the string as given. For
                            // example, host "localhost", database "music", user "sa" and password
                            // "x" give "server=localhost;database=music;uid=sa;pwd=x".
                            string sqlcon = string.Format("server={0};database={1};uid={2};pwd={3}", Utility.GetRequest("dbhost"), Utility.GetRequest("dbname"), Utility.GetRequest("dbuser"), Utility.GetRequest("dbpw"));

                            // The setting is written only after a successful test, so a failed
                            // attempt leaves the stored ConnectionString as it was.
                            if (ConnectionTestInfo.ConnectionTest(sqlcon))
                            {
                                // What is stored in web.config is the DES-encrypted form returned
                                // by DESEncrypt.Encrypt, not the plain string.
                                sqlcon = DESEncrypt.Encrypt(sqlcon);
                                ConfigHelper.SetWebConfigValue("ConnectionString", sqlcon);

                                // The account is created only when the name does not exist yet. If
                                // it does exist, no redirect happens and the page stays on step 2,
                                // even though the connection string has already been saved.
                                MyMusic.BLL.Manager nmanage = new MyMusic.BLL.Manager();
                                if (!nmanage.Exists(Utility.GetRequest("username")))
                                {
                                    MyMusic.Model.Manager nModel = new MyMusic.Model.Manager();
                                    nModel.ManagerName = Utility.GetRequest("username");
                                    // Only the MD5 hash of the trimmed password is kept. The
                                    // earlier match check compared the untrimmed values.
                                    nModel.PassWord = Utils.MD5(Utility.GetRequest("password1").Trim());
                                    // The login IP is set to the loopback address, and LastLogin
                                    // and CreateDate share one timestamp.
                                    nModel.LastIP = "127.0.0.1";
                                    nModel.LastLogin = DateTime.Now;
                                    nModel.CreateDate = nModel.LastLogin;
                                    nmanage.Add(nModel);
                                    // Moving to step 3 is what triggers the seeding in InitData.
                                    Response.Redirect("Default.aspx?step=3");
                                }
                            }
                            else
                            {
                                // A failed connection test shows a message asking the user to
                                // check and re-enter the details, then returns to step 2.
                                MessageBox.ShowAndRedirect(this, "数据库连接失败，请检查后重新填写", "Default.aspx?step=2");
                            }

                        }
                        break;
                    }
                // Each request for step 3 calls InitData, so reloading this step submits the same
                // records with the same fixed IDs again.
                case 3:
                    {
                        //安装数据
                        InitData();
                        break;
                    }
                case 4:
                    {
                        // Once this is written, the lock check at the top sends every later
                        // request for any step other than 5 to step 5.
                        ConfigHelper.SetWebConfigValue("InstallLock", "true");
                        break;
                    
                    }
                // Step 5 and any other number need no server-side work here.
                default:
                    break;

            }

        }



        /// <summary>
        /// Builds nine singer types with IDs 1 to 9, where SortNum equals the ID, and then fourteen
        /// charts with IDs 1 to 14. The first ten charts have InTop set to true and the last four
        /// have it false. Each list is submitted in order through its BLL class, so singer types go
        /// in before charts, and a progress line is appended after each Add.
        /// </summary>
        void InitData()
        {
            //写入默认分类
            List<SingerType> nSingerTypeList = new List<SingerType>();
            SingerType nSingerType = new SingerType();
            nSingerType.SingerTypeName = "华人男歌手";
            nSingerType.SortNum = 1;
            nSingerType.SingerTypeID = 1;
            nSingerTypeList.Add(nSingerType);

            nSingerType = new SingerType();
            nSingerType.SingerTypeName = "华人女歌手";
            nSingerType.SortNum = 2;
            nSingerType.SingerTypeID = 2;
            nSingerTypeList.Add(nSingerType);

            nSingerType = new SingerType();
            nSingerType.SingerTypeName = "乐队组合";
            nSingerType.SortNum = 3;
            nSingerType.SingerTypeID = 3;
            nSingerTypeList.Add(nSingerType);
            
            nSingerType = new SingerType();
            nSingerType.SingerTypeName = "欧美歌手";
            nSingerType.SortNum = 4;
            nSingerType.SingerTypeID = 4;
            nSingerTypeList.Add(nSingerType);
            
            nSingerType = new SingerType();
            nSingerType.SingerTypeName = "日韩歌手";
            nSingerType.SortNum = 5;
            nSingerType.SingerTypeID = 5;
            nSingerTypeList.Add(nSingerType);
            
            nSingerType = new SingerType();
            nSingerType.SingerTypeName = "DJ摇滚";
            nSingerType.SortNum = 6;
            nSingerType.SingerTypeID = 6;
            nSingerTypeList.Add(nSingerType);
            
            nSingerType = new SingerType();
            nSingerType.SingerTypeName = "影视音乐";
            nSingerType.SortNum = 7;
            nSingerType.SingerTypeID = 7;
            nSingerTypeList.Add(nSingerType);
            
            nSingerType = new SingerType();
            nSingerType.SingerTypeName = "动漫游戏";
            nSingerType.SortNum = 8;
            nSingerType.SingerTypeID = 8;
            nSingerTypeList.Add(nSingerType);
            
            nSingerType = new SingerType();
            nSingerType.SingerTypeName = "轻音乐";
            nSingerType.SortNum = 9;
            nSingerType.SingerTypeID = 9;
            nSingerTypeList.Add(nSingerType);

            // If an Add throws, the loop stops and the records added before it stay written, so a
            // rerun submits them again.
            MyMusic.BLL.SingerType nSingerTypeBLL = new MyMusic.BLL.SingerType();
            for (int i = 0; i < nSingerTypeList.Count; i++)
            {
                nSingerTypeBLL.Add(nSingerTypeList[i]);
                // A singer type named 轻音乐 adds the line "写入分类 轻音乐<BR>" followed by CRLF.
                nProssStr = nProssStr + "写入分类 " + nSingerTypeList[i].SingerTypeName + "<BR>" + "\r\n";
            }

            //新加默认的榜单
            List<BangList> nBangList = new List<BangList>();
            BangList nBang = new BangList();
            nBang.BangListName = "新歌TOP500";
            nBang.BangListID = 1;
            nBang.InTop = true;
            // DateTime.Now is read separately for each chart, so the creation times can differ
            // slightly between entries.
            nBang.CreateDate = DateTime.Now;
            nBangList.Add(nBang);


            nBang = new BangList();
            nBang.BangListName = "热门TOP500";
            nBang.BangListID = 2;
            nBang.InTop = true;
            nBang.CreateDate = DateTime.Now;
            nBangList.Add(nBang);


            nBang = new BangList();
            nBang.BangListName = "经典老歌榜";
            nBang.BangListID = 3;
            nBang.InTop = true;
            nBang.CreateDate = DateTime.Now;
            nBangList.Add(nBang);




            nBang = new BangList();
            nBang.BangListName = "粤语风云榜";
            nBang.BangListID = 4;
            nBang.InTop = true;
            nBang.CreateDate = DateTime.Now;
            nBangList.Add(nBang);

            nBang = new BangList();
            nBang.BangListName = "热门对唱榜";
            nBang.BangListID = 5;
            nBang.InTop = true;
            nBang.CreateDate = DateTime.Now;
            nBangList.Add(nBang);


            nBang = new BangList();
            nBang.BangListName = "影视金曲榜";
            nBang.BangListID = 6;
            nBang.InTop = true;
            nBang.CreateDate = DateTime.Now;
            nBangList.Add(nBang);


            nBang = new BangList();
            nBang.BangListName = "劲爆DJ舞曲";
            nBang.BangListID = 7;
            nBang.InTop = true;
            nBang.CreateDate = DateTime.Now;
            nBangList.Add(nBang);


            nBang = new BangList();
            nBang.BangListName = "日韩潮流榜";
            nBang.BangListID = 8;
            nBang.InTop = true;
            nBang.CreateDate = DateTime.Now;
            nBangList.Add(nBang);

            nBang = new BangList();
            nBang.BangListName = "欧美流行榜";
            nBang.BangListID = 9;
            nBang.InTop = true;
            nBang.CreateDate = DateTime.Now;
            nBangList.Add(nBang);

            nBang = new BangList();
            nBang.BangListName = "校园歌曲榜";
            nBang.BangListID = 10;
            nBang.InTop = true;           
            nBang.CreateDate = DateTime.Now;
            nBangList.Add(nBang);


            nBang = new BangList();
            nBang.BangListName = "流行主打榜";
            nBang.BangListID = 11;
            // From this chart onward (IDs 11 to 14), InTop is false.
            nBang.InTop = false;

            nBang.CreateDate = DateTime.Now;
            nBangList.Add(nBang);


            nBang = new BangList();
            nBang.BangListName = "儿童歌曲榜";
            nBang.BangListID = 12;
            nBang.InTop = false;

            nBang.CreateDate = DateTime.Now;
            nBangList.Add(nBang);


            nBang = new BangList();
            nBang.BangListName = "清晨音乐";
            nBang.BangListID = 13;
            nBang.InTop = false;

            nBang.CreateDate = DateTime.Now;
            nBangList.Add(nBang);

            nBang = new BangList();
            nBang.BangListName = "睡前音乐";
            nBang.BangListID = 14;
            nBang.InTop = false;

            nBang.CreateDate = DateTime.Now;
            nBangList.Add(nBang);

            MyMusic.BLL.BangList nBangListBLL = new MyMusic.BLL.BangList();
            for (int i = 0; i < nBangList.Count; i++)
            {
                // Charts are added one at a time, and each gets its own progress line prefixed
                // "写入榜单".
                nBangListBLL.Add(nBangList[i]);
                nProssStr = nProssStr + "写入榜单 " + nBangList[i].BangListName + "<BR>" + "\r\n";
            }
        }
      
    }
}
