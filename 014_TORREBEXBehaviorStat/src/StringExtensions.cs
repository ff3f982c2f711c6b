/*
 * String helpers used by the request code for formatting, joining, blank checks and MD5 hashing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace TORREBEX.BehaviorStat
{
    internal static class StringExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Fill(this string format, params object[] args)
        {
            // Throws FormatException when the format references more arguments than were passed.
            return string.Format(format, args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Join<T>(this IEnumerable<T> enumerable, string separator)
        {
            return string.Join(separator, enumerable);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEmpty(this string line)
        {
            // True for null, empty or whitespace-only text.
            return string.IsNullOrWhiteSpace(line);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMd5Hash(this string input)
        {
            var md5Hasher = new MD5CryptoServiceProvider();
            var data = Encoding.UTF8.GetBytes(input);
            data = md5Hasher.ComputeHash(data);
            // Hashes the UTF-8 bytes and returns 32 lowercase hex characters with BitConverter's
            // dashes removed; null input throws.
            return BitConverter.ToString(data).Replace("-", "").ToLowerInvariant();
        }
    }
}
