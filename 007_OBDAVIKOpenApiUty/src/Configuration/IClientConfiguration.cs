/*
 * Settings a client reads: domain, key and secret, grant type, scope and redirect URI, plus a
 * method that returns a basic authorization value.
 */
using OBDAVIK.OpenApiUty.Type;

namespace OBDAVIK.OpenApiUty.Configuration
{
    public interface IClientConfiguration
    {
        string ClientTypeName { get; }
        string Domain { get; }
        string Secret { get; }
        string Key { get; }
        GrantType GrantType { get; }
        string Scope { get; }
        string RedirectUri { get;}

        string GetBasicAuthorization();
    }
}
