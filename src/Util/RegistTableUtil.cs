using Microsoft.Win32;
using System;

namespace QuietRead.Util
{
    public class  RegistTableUtil
    {
        /// <summary>
        /// 注册表文件名
        /// </summary>
        public static string RegistFileName = "WxReader";

        private static RegistryKey GetAppRegistryKey()
        {
            // Opening HKLM\SOFTWARE for writing needs administrator rights. CreateSubKey opens the
            // key if it exists and creates it otherwise.
            return Registry.LocalMachine.OpenSubKey("SOFTWARE", true).CreateSubKey(RegistFileName);
        }


        /// <summary>
        /// 删除指定key
        /// </summary>
        /// <param name="key"></param>
        public static void DeleteKey(string key)
        {
            // DeleteValue throws when the value does not exist.
            GetAppRegistryKey().DeleteValue(key);
        }

        /// <summary>
        /// 设置指定键值对
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void SetValue(string key, string value)
        {
            GetAppRegistryKey().SetValue(key, value);
        }

        /// <summary>
        /// 获取key对应的值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static object GetValue(string key, object defaultValue)
        {
            return GetAppRegistryKey().GetValue(key, defaultValue);
        }

        /// <summary>
        /// 获取key对应的值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetValue(string key, string defaultValue)
        {
            // A missing value comes back as null and yields the default. Stored non-string values
            // are returned through ToString.
            object value = GetAppRegistryKey().GetValue(key);
            if (value == null)
            {
                return defaultValue;
            }

            return value.ToString();
        }

        /// <summary>
        /// 判断 某个key 是否已经存在
        /// </summary>
        /// <param name="key">Key.</param>
        public static bool IsExisted(string key)
        {
            // The value names written by SetValue are searched. The comparison is case-sensitive.
            string[] subNames = GetAppRegistryKey().GetValueNames();
            foreach (string item in subNames)
            {
                if (item.Equals(key))
                {
                    return true;
                }
            }
            return false;
        }


    }
}
