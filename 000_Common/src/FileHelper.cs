/*
 * Returns the names of a directory's immediate subdirectories, without their parent path, sorted
 * by the list's default string comparison.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Common
{
    /// <summary>
    /// 文件操作类
    /// </summary>
    public class FileHelper
    {
        /// <summary>
        /// 得到目录下所有子目录的名称
        /// </summary>
        public static List<string> GetDirList(string path)
        {
            List<string> list = new List<string>();
            foreach (string dir in Directory.GetDirectories(path))
            {
                // GetFileName on a directory path gives its last segment, for example "songs" from
                // "/data/songs".
                list.Add(Path.GetFileName(dir));
            }
            list.Sort();
            return list;
        }
    }
}
