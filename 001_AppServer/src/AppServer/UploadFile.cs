using System;
using System.Configuration;
using System.Web;
using System.IO;

namespace AppServer
{
    /// <summary>
    /// 使用HTML控件进行文件上传
    /// </summary>
    public class UploadFile : IHttpHandler
    {
        string savepath = "";
        public UploadFile()
        {
            savepath = ConfigurationManager.AppSettings["UPLOADPATH"];
            savepath += "\\MusicFile";
        }

        public bool IsReusable
        {
            get { return true; }
        }
        public void ProcessRequest(HttpContext context)
        {
            string truename = Convert.ToString(context.Server.UrlDecode(context.Request.QueryString["nFileName"]));
            if (context.Request.Files.Count > 0)
            {
                string folder = savepath + "\\" + truename.Substring(4,6);
                if (!IsInSavePath(folder + "\\" + truename) || !FolderChange(folder))
                {
                    return;
                }

                for (int iFile = 0; iFile < context.Request.Files.Count; iFile++)
                {
                    HttpPostedFile objFile = context.Request.Files[iFile];
                    if (objFile.ContentLength > 0)
                    {

                        string sFilename = objFile.FileName;
                        string fileExtension = Path.GetExtension(sFilename);

                        //验证扩展名是否为合法的扩展名
                        if (GetExt(fileExtension))
                        {
                            string sfilenames = truename + fileExtension;
                            objFile.SaveAs(string.Format("{0}\\{1}", folder, sfilenames));
                        }
                    }
                }
            }
            HttpContext.Current.Response.Write("ok");
        }

        /// <summary>
        /// 返回是否有指定扩展名的文件
        /// </summary>
        /// <param name="nExt">文件扩展名</param>
        public bool GetExt(string nExt)
        {
            bool Result = false;
            string[] extFileters ={ ".wma", ".mp3", ".rm" };
            foreach (string str in extFileters)
            {
                if (str == nExt.ToLower())
                {
                    Result = true;
                    break;
                }
            }
            return Result;
        }
        /// <summary>
        /// 判断路径是否位于上传目录之内
        /// </summary>
        bool IsInSavePath(string filePath)
        {
            return Path.GetFullPath(filePath).StartsWith(Path.GetFullPath(savepath + "\\"), StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// 文件夹处理，如果不存在则创建，正常返回为true
        /// </summary>
        bool FolderChange(string Path)
        {
            if (Directory.Exists(Path))
                return true;
            else
            {
                try
                {
                    Directory.CreateDirectory(Path);
                    return true;
                }
                catch (IOException ex)
                {

                    throw new IOException(ex.Message, ex);
                }
            }
        }
    }
}
