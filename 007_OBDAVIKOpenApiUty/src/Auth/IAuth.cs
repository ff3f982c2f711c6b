/*
 * Contract for turning an authorization URL into an authorization code.
 */
namespace OBDAVIK.OpenApiUty.Auth
{
    public interface IAuth
    {
        string GetAuthCode(string url);

        string AuthCode { get; set; }
    }
}
