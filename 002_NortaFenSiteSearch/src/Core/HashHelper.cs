/*
 * Decrypts a hex-encoded DES ciphertext with a key supplied by the caller, and turns any failure
 * into an empty string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace NortaFen.SiteSearch.Core
{
    public class HashHelper
    {

        /// <summary>
        /// 定义静态默认Key值
        /// </summary>
        public static readonly string myKey = "CHANGEME";

        /// <summary>
        /// 字符串解密
        /// </summary>
        /// <param name="pToDecrypt"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public static string Decrypt(string pToDecrypt, string sKey)
        {
            try
            {
                // The key text serves as both key and IV. DES needs exactly eight bytes, so a key
                // of any other length throws and ends in the catch.
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                // Each pair of hex digits becomes one byte, so "0AFF" gives 0x0A and 0xFF. An odd
                // trailing digit is dropped by the integer division.
                byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
                for (int x = 0; x < pToDecrypt.Length / 2; x++)
                {
                    int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                    inputByteArray[x] = (byte)i;
                }

                //建立加密对象的密钥和偏移量
                des.Key = Encoding.ASCII.GetBytes(sKey);

                //初始化向量
                des.IV = Encoding.ASCII.GetBytes(sKey);

                MemoryStream ms = new MemoryStream();

                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);

                cs.Write(inputByteArray, 0, inputByteArray.Length);

                cs.FlushFinalBlock();

                // The decrypted bytes are read as text with Encoding.Default, the system code
                // page.
                return System.Text.Encoding.Default.GetString(ms.ToArray());

            }
            catch (System.Exception)
            { }
            // Reached only after an exception, such as a bad hex digit, a wrong key size or bad
            // padding.
            return "";
        }

    }
}
