/*
 * Copies the user name and password from a native registration answer at construction and throws
 * on null. As with login answers, HasError is true only for a non-empty result other than "suc",
 * and Error carries the native error text.
 */
namespace Alnonex.H5.SDK
{
    using h5sdkCSharp;
    using System;
    internal class RegisterAnsInfo : AnsweredResult, IRegisterAnsInfo
    {
        public RegisterAnsInfo(CH5RegisterAnsInfo self)
        {
            if (self == null)
            {
                throw new System.ArgumentNullException();
            }
            this.UserName = self.GetUserName();
            this.Password = self.GetPassword();
            this.HasError = (!string.IsNullOrEmpty(self.GetResult()) && self.GetResult() != "suc");
            this.Error = self.GetError();
        }
        #region IRegisterAnsInfo 成员

        public string UserName
        {
            get;
            protected set;
        }

        public string Password
        {
            get;
            protected set;
        }

        #endregion

    }
}
