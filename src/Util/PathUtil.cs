using System;
using System.IO;

namespace QuietRead.Util
{
    public class PathUtil
    {
        /// <summary>
        /// 程序所在目录下的子目录，不存在时创建
        /// </summary>
        public static string GetAppExePath(string name)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
