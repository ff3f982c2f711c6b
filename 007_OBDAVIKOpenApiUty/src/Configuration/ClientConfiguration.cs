/*
 * Immutable client credentials and OAuth settings behind IClientConfiguration, where GrantType is
 * one of the fixed GrantType instances and Scope is a single string. GetBasicAuthorization turns
 * Key and Secret into an HTTP Basic Authorization header value.
 */
using System;
using System.Text;
using OBDAVIK.OpenApiUty.Extensions;
using OBDAVIK.OpenApiUty.Type;

namespace OBDAVIK.OpenApiUty.Configuration
{
    public class ClientConfiguration : IClientConfiguration
    {
        public ClientConfiguration(
            string domain, string key,
            string secret, GrantType type,
            string scope, string redirectUri)
        {
            this.Domain = domain;
            this.Key = key;
            this.Secret = secret;
            this.GrantType = type;
            this.Scope = scope;
            this.RedirectUri = redirectUri;
        }

        #region IClientConfiguration Member

        public string ClientTypeName { get { return "ClientConfiguration"; } }

        public string Domain { get; private set; }

        public string Secret { get; private set; }
        public string Key { get; private set; }
        public GrantType GrantType { get; private set; }
        public string Scope { get; private set; }
        public string RedirectUri { get; private set; }

        #region Public Methods

        public string GetBasicAuthorization()
        {
            // Joins Key and Secret with a colon, encodes that as UTF-8 and then as Base64: for Key
            // "a" and Secret "b", the bytes of "a:b" become "YTpi", so the header is "Basic YTpi".
            string credentialsCode = Convert.ToBase64String(Encoding.UTF8.GetBytes("{0}:{1}".Fill(Key, Secret)));

            return "Basic {0}".Fill(credentialsCode);
        }
        #endregion

        #endregion

    }
}
