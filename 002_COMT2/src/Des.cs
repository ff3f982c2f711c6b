/*
 * Converts text to and from an uppercase hex string with DES. Both methods use the same scheme:
 * UTF-8 text without a byte-order mark, a key and an IV both taken from the UTF-8 bytes of sKey,
 * and the provider's default mode and padding. Decrypt only undoes Encrypt when it gets the same
 * sKey and Encrypt's hex output.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace COM.T2
{
    public class Des
    {
        #region 加密算法
        /// <summary>  
        /// 加密算法  
        /// </summary>  
        /// <param name="stringToEncrypt">要加密的字符串</param>  
        /// <param name="sKey">私钥（8位）</param>  
        /// <returns>加密字符串</returns>  
        public static string Encrypt(string stringToEncrypt, string sKey)
        {

            using DESCryptoServiceProvider DES = new DESCryptoServiceProvider();


            byte[] inputByteArray = new UTF8Encoding(false).GetBytes(stringToEncrypt);

            // DES needs a 64-bit key and IV, so sKey must encode to exactly 8 bytes, for example 8
            // ASCII characters; any other byte length makes the setter throw.
            DES.Key = ASCIIEncoding.UTF8.GetBytes(sKey);
            DES.IV = ASCIIEncoding.UTF8.GetBytes(sKey);

            using ICryptoTransform encryptor = DES.CreateEncryptor();
            using MemoryStream mStream = new MemoryStream();

            using CryptoStream cStream = new CryptoStream(mStream,
                encryptor, CryptoStreamMode.Write);

            cStream.Write(inputByteArray, 0, inputByteArray.Length);

            // FlushFinalBlock writes the last padded block, so the output is a multiple of 8
            // bytes: 5 input bytes give 8 cipher bytes, which is 16 hex characters, and 8 input
            // bytes give 16.
            cStream.FlushFinalBlock();

            StringBuilder ret = new StringBuilder();
            foreach (byte b in mStream.ToArray())
            {
                ret.AppendFormat("{0:X2}", b);
            }
            ret.ToString();
            return ret.ToString();

        }
        #endregion
        #region 解密算法
        /// <summary>   
        /// 解密算法  
        /// </summary>   
        /// <param name="stringToDecrypt">要解密的字符串</param>  
        /// <param name="sKey">私钥（8位）</param>  
        /// <returns>解密字符串</returns>  
        public static string Decrypt(string stringToDecrypt, string sKey)
        {

            using DESCryptoServiceProvider DES = new DESCryptoServiceProvider();


            // Each pair of hex characters becomes one byte; an odd trailing character is dropped
            // by the integer division, and a pair that is not hex makes Convert.ToInt32 throw.
            byte[] inputByteArray = new byte[stringToDecrypt.Length / 2];
            for (int x = 0; x < stringToDecrypt.Length / 2; x++)
            {
                int i = (Convert.ToInt32(stringToDecrypt.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }


            DES.Key = ASCIIEncoding.UTF8.GetBytes(sKey);
            DES.IV = ASCIIEncoding.UTF8.GetBytes(sKey);
            using ICryptoTransform decryptor = DES.CreateDecryptor();
            using MemoryStream mStream = new MemoryStream();
            using CryptoStream cStream = new CryptoStream(mStream, decryptor,
            CryptoStreamMode.Write);


            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            // Finishing the decrypt checks and strips the padding, so a wrong key or altered input
            // can throw here instead of returning text.
            cStream.FlushFinalBlock();

            StringBuilder ret = new StringBuilder();

            return new UTF8Encoding(false).GetString(mStream.ToArray());
        }
        #endregion
    }
}
