/*
 * Closed set of OAuth 2.0 grant types, modelled as a class with five shared instances instead of
 * an enum so that each value carries its protocol string. The static constructor creates the
 * instances once, the private constructor blocks any others, and ToString yields the string used
 * on the wire.
 */
using System;

namespace OBDAVIK.OpenApiUty.Type
{
    public class GrantType
    {

        #region Fields

        /// <summary>
        /// Authorization Code Grant
        /// </summary>
        private static GrantType _authorizationCode;

        /// <summary>
        /// Password Credentials Grant
        /// </summary>
        private static GrantType _password;

        /// <summary>
        /// Client Credentials Grant
        /// </summary>
        private static GrantType _client_credentials;

        /// <summary>
        /// Refresh Token
        /// </summary>
        private static GrantType _refreshToken;

        /// <summary>
        /// Implicit Model
        /// </summary>
        private static GrantType _implicit;

        /// <summary>
        /// The text this instance stands for, such as "refresh_token"; it is readonly, so it is
        /// fixed at construction.
        /// </summary>
        private readonly string _type;
        #endregion


        /// <summary>
        /// Runs once, before GrantType is first used, so every read of GrantType.Password, for
        /// example, returns the same object, and == comparisons by reference work.
        /// </summary>
        static GrantType()
        {
            _authorizationCode = new GrantType("authorization_code");
            _password = new GrantType("password");
            _client_credentials = new GrantType("client_credentials");
            _refreshToken = new GrantType("refresh_token");
            _implicit = new GrantType("implicit");
        }

        /// <summary>
        /// Private, so no code outside this class can add a grant type beyond the five created
        /// here.
        /// </summary>
        private GrantType(string type)
        {
            this._type = type;
        }

        #region Properties

        /// <summary>
        /// Authorization Code Grant
        /// </summary>
        public static GrantType AuthorizationCode
        {
            get
            {
                return _authorizationCode;
            }
        }

        /// <summary>
        /// Password Credentials Grant
        /// </summary>
        public static GrantType Password
        {
            get
            {
                return _password;
            }
        }

        /// <summary>
        /// Client Credentials Grant
        /// </summary>
        public static GrantType ClientCredentials
        {
            get
            {
                return _client_credentials;
            }
        }

        /// <summary>
        /// Refresh Token
        /// </summary>
        public static GrantType RefreshToken
        {
            get
            {
                return _refreshToken;
            }
        }

        /// <summary>
        /// Implicit Model
        /// </summary>
        public static GrantType Implicit
        {
            get
            {
                return _implicit;
            }
        }

        #endregion 


        #region Public Function

        /// <summary>
        /// Returns the protocol text, so GrantType.ClientCredentials.ToString() gives
        /// "client_credentials", ready for a form parameter.
        /// </summary>
        public override string ToString()
        {
            return _type;
        }
        #endregion


    }
}
