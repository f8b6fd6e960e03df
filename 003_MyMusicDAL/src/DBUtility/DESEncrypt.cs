/*
 * Turns text into an uppercase hexadecimal DES ciphertext and back, for values such as the
 * connection string that PubConstant decrypts when its settings ask for it. Both directions build
 * the key from the same constant through GetKey, which hashes it with MD5 and keeps 8 bytes. That
 * one array is set as both key and IV, so Encrypt and Decrypt work together only while they derive
 * the key in the same way.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MyMusic.DBUtility
{
    /// <summary>
    /// DES加密/解密类
    /// </summary>
    public class DESEncrypt
    {
        private const string DefaultKey = "MyMusic";

        /// <summary>
        /// 加密，返回十六进制字符串
        /// </summary>
        public static string Encrypt(string Text)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = des.IV = GetKey(DefaultKey);
            byte[] inputByteArray = Encoding.UTF8.GetBytes(Text);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock writes the padded last block; without it the trailing bytes never
            // reach the MemoryStream. With the default PKCS7 padding, a 5-byte UTF-8 input becomes
            // one 8-byte block, printed as 16 hex characters.
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();
        }

        /// <summary>
        /// 解密十六进制字符串
        /// </summary>
        public static string Decrypt(string Text)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = des.IV = GetKey(DefaultKey);
            // Each byte is two hex characters, so an odd-length input drops its final character,
            // and a non-hex pair makes Convert.ToByte throw.
            byte[] inputByteArray = new byte[Text.Length / 2];
            for (int x = 0; x < inputByteArray.Length; x++)
            {
                inputByteArray[x] = Convert.ToByte(Text.Substring(x * 2, 2), 16);
            }
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // Here the padding of the final block is checked and removed; ciphertext made with
            // another key, or cut short, typically throws a CryptographicException instead of
            // returning text.
            cs.FlushFinalBlock();
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        /// <summary>
        /// 由密钥文字得到8字节的密钥
        /// </summary>
        private static byte[] GetKey(string sKey)
        {
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(sKey));
            byte[] key = new byte[8];
            // MD5 yields 16 bytes, and only the first 8 are kept because DES takes an 8-byte key.
            Array.Copy(hash, key, 8);
            return key;
        }
    }
}
