/*
 * Copies a native login answer into managed properties once, at construction, and throws on a null
 * answer. HasError is set only when the result string is non-empty and not "suc". So "suc" or an
 * empty result means success, and any other result, e.g. "fail", means an error whose text is in
 * Error.
 */
namespace Alnonex.H5.SDK
{
    using h5sdkCSharp;
    using System;

    public class LoginAnsInfo : AnsweredResult, ILoginAnsInfo, IAnsweredResult
    {
        public LoginAnsInfo(CH5LoginAnsInfo self)
        {
            if (self == null)
            {
                throw new System.ArgumentNullException();
            }
            this.UserName = self.GetUserName();
            this.Token = self.GetToken();
            this.AuthId = self.GetAuthId();
            this.AuthString = self.GetAuthString();
            this.HasError = (!string.IsNullOrEmpty(self.GetResult()) && self.GetResult() != "suc");
            this.Error = self.GetError();
        }
        #region ILoginAnsInfo 成员

        public string UserName
        {
            get;
            protected set;
        }

        public string Token
        {
            get;
            protected set;
        }

        public string AuthId
        {
            get;
            protected set;
        }

        public string AuthString
        {
            get;
            protected set;
        }

        #endregion
    }
}
