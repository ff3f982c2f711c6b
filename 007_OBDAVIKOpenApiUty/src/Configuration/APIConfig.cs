/*
 * Holds the settings an API client is built from: key, secret, redirect URI, domain and scope
 * list, all set once through the public constructor. The internal copy constructor lets subclasses
 * such as WebRequestHelperConfig start from an existing config and also carries over Code, which
 * only library code can set.
 */
using System.Collections.Generic;

namespace OBDAVIK.OpenApiUty.Configuration
{
    public class APIConfig
    {
        public APIConfig(
            string key,
            string secret,
            string redirectUri,
            string domain,
            List<string> scope)
        {

            this.Key = key;
            this.Secret = secret;
            this.RedirectUri = redirectUri;
            this.Domain = domain;
            this.Scope = scope;
        }

        internal APIConfig(APIConfig config)
        {
            this.Key = config.Key;
            this.Code = config.Code;
            this.Secret = config.Secret;
            this.RedirectUri = config.RedirectUri;
            this.Domain = config.Domain;
            // The copy holds the same Scope list object, so a change to that list shows in both
            // configs.
            this.Scope = config.Scope;
        }

        public string Domain { get; private set; }
        public string Key { get; private set; }
        public string Secret { get; private set; }
        public string RedirectUri { get; private set; }
        public string Code { get; internal set; }
        public List<string> Scope { get; private set; }
    }
}
