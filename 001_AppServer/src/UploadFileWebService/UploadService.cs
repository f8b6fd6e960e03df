/*
 * Provides a SOAP web service that stores uploaded byte arrays under the site's UploadFile folder
 * and deletes files from it. Upload checks the extension, builds a timestamped name and uses
 * GetPath to pick a target folder, then writes the bytes. For JPEG and GIF it calls
 * ImageConvert.MakeThumbnail to produce a "_2" file and deletes the original. Upload and Delete
 * both confine paths through IsInUploadFolder, which compares resolved full paths against the
 * UploadFile root. Results and most errors go back to the caller as plain strings.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using Common;

namespace UploadFileWebService
{
    /// <summary>
    /// 上传文件用的Web服务，实现文件上传至网站根目录下UploadFile文件夹中
    /// </summary>
    [WebService(Namespace = "http://uploadServer/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class UploadService : System.Web.Services.WebService
    {
        /// <summary>
        /// 上传文件，返回是否上传成功与否
        /// </summary>
        /// <param name="fs">文件内容，字节流形式</param>
        /// <param name="fileName">文件名</param>
        /// <param name="path">文件保存路径 </param>
        [WebMethod(Description = "Web 服务提供的方法，返回是否文件上载成功与否。")]
        public string Upload(byte[] fs, string fileName, string path)
        {
            // The extension check runs before any folder is created or any file is written.
            if (!AllowExt(GetExt(fileName)))//文件扩展名不符合，返回提示
            {
                return "不允许上传此类型文件";
            }
            else
            {
              // The caller's file name contributes only its extension, and the stored name is
              // always the timestamp.
              string sFileName = GetFileName(fileName);
              // GetPath runs outside the try below, so a path escaping UploadFile raises an
              // ArgumentException to the caller instead of a message string.
              string sFilePath = GetPath(path,fileName)+sFileName;
              //小图
              string minFileName = sFileName.Insert(sFileName.LastIndexOf("."), "_2"); 
              // The thumbnail name puts "_2" before the last dot, so "x.jpg" becomes "x_2.jpg".
              string minFilePath = GetPath(path,fileName)+ minFileName;
                try
                {
                    //建立文件
                    CreateFile(sFilePath, fs);
                    //制作缩略图
                    if (GetExt(fileName).ToLower() == ".jpg" || GetExt(fileName).ToLower() == ".gif")
                    {
                        // The original must already be written and its stream closed, which
                        // CreateFile's using block ensures, before the thumbnail step reads it.
                        Common.ImageConvert.MakeThumbnail(sFilePath, minFilePath, 230, 230, "Cut");
                        System.IO.File.Delete(sFilePath);
                    }
                    else minFileName = sFileName;   //没有缩略图时返回原文件
                    //返回文件名
                    if (path != "")
                        return "/UploadFile/" + path + "/" + minFileName;
                    else return "/UploadFile/" + minFileName;    
                }
                catch (Exception Ex)
                {
                    // Failures while writing or making the thumbnail come back as the exception
                    // message, in the same string slot as a success URL.
                    return Ex.Message;
                }
            }
        }

        /// <summary>
        /// 删除指定文件
        /// </summary>
        /// <param name="path">文件保存目录，为UploadFile下的一个目录，可以为空或null</param>
        /// <param name="fileName">文件名</param>
        [WebMethod(Description = "Web 服务提供的方法，删除指定文件,返回是否文件删除成功与否。")]
        public string Delete(string path, string fileName)
        {
            string filePath = Server.MapPath(".") + "\\UploadFile\\" + path + "\\" + fileName;
            // A path outside UploadFile gets the same "does not exist" reply as a missing file.
            if (IsInUploadFolder(filePath) && System.IO.File.Exists(filePath))
            {
                System.IO.File.Delete(filePath);
                return "删除成功。";
            }
            else
                return "指定文件不存在。";
        }



        /// <summary>
        /// 获取给定路径目录，如不存在则自动创建
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="fileName">文件名</param>
        private string GetPath(string path,string fileName)
        {
            // A null or empty path gives a double backslash, which GetFullPath treats as the
            // UploadFile root itself.
            string sPath = Server.MapPath(".") + "\\UploadFile\\" + path + "\\";
            if (!IsInUploadFolder(sPath))
            {
                throw new ArgumentException("path");
            }
            if (!Directory.Exists(sPath))
            {
                Directory.CreateDirectory(sPath);
            }
            return sPath;
        }

        /// <summary>
        /// 判断路径是否位于UploadFile目录之内
        /// </summary>
        /// <param name="filePath">路径</param>
        private bool IsInUploadFolder(string filePath)
        {
            try
            {
                // The trailing separator keeps a sibling folder with a longer name from matching
                // the root prefix.
                string root = Path.GetFullPath(Server.MapPath(".") + "\\UploadFile\\");
                string full = Path.GetFullPath(filePath);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // GetFullPath throws on malformed paths, and those are treated as outside the
                // folder.
                return false;
            }
        }

        /// <summary>
        /// 获取按当前时间生成的文件名
        /// </summary>
        /// <param name="fileName">文件原名</param>
        private string GetFileName(string fileName)
        {
            // Two uploads with the same extension in the same millisecond get the same name, and
            // FileMode.Create in CreateFile then replaces the earlier file.
            return DateTime.Now.ToString("yyyyMMdd_HHmmssfff") + GetExt(fileName);
        }

        /// <summary>
        /// 获得文件后缀名
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns>后缀名</returns>
        private string GetExt(string fileName)
        {
            return Path.GetExtension(fileName);
        }
        /// <summary>
        /// 建立文件
        /// </summary>
        private void CreateFile(string FilePath, Byte[] Fs)
        {
            // FileMode.Create truncates any existing file at this path before writing.
            using (FileStream NewFile = System.IO.File.Open(FilePath, FileMode.Create, FileAccess.Write))
            {
                NewFile.Write(Fs, 0, Fs.Length);
            }
        }
        /// <summary>
        /// 检查扩展名合法性
        /// </summary>
        /// <param name="ext">文件扩展名</param>
        private bool AllowExt(string ext)
        {
            bool Result = false;
            // ".png" passes the check but is not thumbnailed, so its original name is returned.
            string[] extFilters ={ ".wma", ".mp3", ".rm", ".jpg", ".gif",".png"};
            foreach (string str in extFilters)
            {
                if (str == ext.ToLower())
                {
                    Result = true;
                    break;
                }
            }
            return Result;
        }
    }
}
