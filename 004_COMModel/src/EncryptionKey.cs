/*
 * Exposes two shared key strings as static readonly fields, set once when the type initializes and
 * not reassignable afterwards.
 */
namespace COM.Model
{
    public class EncryptionKey
    {
        public static readonly string WINNER_DES_ENCRYPTION_KEY = "<DES_KEY>";
        
        public static readonly string T2SDK_INI_PROXY_ENCRYPTION_KEY = "<PROXY_KEY>";
    }
}
