using System;
using System.Text;

namespace QuietRead.Util
{
    /// <summary>
    /// 授权请求的传输格式：UTF-8 字节逐个与 key 异或，再转 Base64
    /// </summary>
    public class CryptoUtil
    {
        public static string Self_Encrypt(string text, byte key)
        {
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text), key));
        }

        public static string Self_Decrypt(string text, byte key)
        {
            return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(text), key));
        }

        private static byte[] Xor(byte[] bytes, byte key)
        {
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)(bytes[i] ^ key);
            }
            return bytes;
        }
    }
}
