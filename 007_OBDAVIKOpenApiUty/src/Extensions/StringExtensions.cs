/*
 * Small string helpers used across the library: Fill wraps string.Format, Join wraps string.Join
 * for any sequence, IsEmpty treats null and whitespace alike, and GetMd5Hash gives a hex digest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace OBDAVIK.OpenApiUty.Extensions
{
    public static class StringExtensions
    {
        public static string Fill(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static string Join<T>(this IEnumerable<T> enumerable, string separator)
        {
            return string.Join(separator, enumerable);
        }

        #region Regular String

        /// <summary>
        /// True for null, "" and whitespace-only strings such as " \t", so callers need no separate
        /// null check.
        /// </summary>
        public static bool IsEmpty(this string line)
        {
            return string.IsNullOrWhiteSpace(line);
        }

        #endregion
        #region Security

        public static String GetMd5Hash(this string input)
        {
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
            //创建MD5对象
            byte[] data = Encoding.UTF8.GetBytes(input);
            //对象转换为字节数组
            data = md5Hasher.ComputeHash(data);
            // Turns the 16-byte digest into 32 lowercase hex characters by dropping BitConverter's
            // dashes, so "0A-1B" becomes "0a1b".
            return BitConverter.ToString(data).Replace("-", "").ToLowerInvariant();
        }


        #endregion


    }
}
