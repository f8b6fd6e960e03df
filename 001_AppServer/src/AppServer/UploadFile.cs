/*
 * Saves music files posted to an HTTP handler into a subfolder of the configured upload path. The
 * target name comes from the nFileName query value, and a folder is picked from six of its
 * characters. The full target path must resolve inside the MusicFile folder, and that folder is
 * created if missing. Only files with an allowed extension are written. The handler is reusable,
 * so one instance and its savepath serve many requests.
 */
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
            string truename = context.Server.UrlDecode(context.Request.QueryString["nFileName"]);
            if (context.Request.Files.Count > 0)
            {
                // Substring(4,6) needs at least 10 characters or it throws. For a name in the
                // yyyyMMddHHmmssfff form, this takes month, day and hour (MMddHH).
                string folder = savepath + "\\" + truename.Substring(4,6);
                // Returning here writes nothing, so the client gets no "ok" when the path escapes
                // the upload folder.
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
                        if (AllowExt(fileExtension))
                        {
                            // Each saved file takes the query-supplied name plus its own
                            // extension, so two posted files with the same extension land on one
                            // path.
                            string saveFileName = truename + fileExtension;
                            objFile.SaveAs(string.Format("{0}\\{1}", folder, saveFileName));
                        }
                    }
                }
            }
            // "ok" is also written when no file was posted or none passed the extension check.
            HttpContext.Current.Response.Write("ok");
        }

        /// <summary>
        /// 返回扩展名是否为允许的音乐文件类型
        /// </summary>
        /// <param name="nExt">文件扩展名</param>
        public bool AllowExt(string nExt)
        {
            bool Result = false;
            // The extension is lower-cased before comparing, so ".MP3" passes, and an empty
            // extension matches nothing.
            string[] extFilters ={ ".wma", ".mp3", ".rm" };
            foreach (string str in extFilters)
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
            // The trailing backslash on the root stops a sibling folder such as "MusicFile2" from
            // passing as a prefix match.
            return Path.GetFullPath(filePath).StartsWith(Path.GetFullPath(savepath + "\\"), StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// 文件夹处理，如果不存在则创建，正常返回为true
        /// </summary>
        bool FolderChange(string folder)
        {
            if (Directory.Exists(folder))
                return true;
            else
            {
                try
                {
                    Directory.CreateDirectory(folder);
                    return true;
                }
                catch (IOException ex)
                {

                    // The IOException is rethrown and reaches the caller; exception types other
                    // than IOException are not caught here.
                    throw new IOException(ex.Message, ex);
                }
            }
        }
    }
}
