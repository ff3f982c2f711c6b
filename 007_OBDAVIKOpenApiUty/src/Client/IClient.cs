/*
 * API client contract covering name, configuration, auth provider, login link, and getting an
 * authorization code, optionally forced.
 */
using OBDAVIK.OpenApiUty.Auth;

namespace OBDAVIK.OpenApiUty.Client
{
    using OBDAVIK.OpenApiUty.Configuration;

    public interface IClient
    {
        string Name { get; } 
        
        IClientConfiguration Configuration { get; }

        IAuth AuthProvider { get; }

        string GetLoginLinkUri(string state=null);

        string GetAuthCode(bool force=false);
    }
}
