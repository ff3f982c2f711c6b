/*
 * Base exception that pairs a numeric error code with its text. The text also becomes the
 * Exception message, and ToShortString renders both, e.g. code 3 with text "timeout" gives
 * "[3]timeout".
 */
namespace Alnonex.H5.SDK
{
    using System;

    public class H5Exception : Exception
    {
        #region Fileds
        private int errorNo;
        private string errorInfo;
        #endregion
        #region 构造

        public H5Exception(int errorNo, string errorInfo)
            : base(errorInfo)
        {
            this.errorNo = errorNo;
            this.errorInfo = errorInfo;
        }
        #endregion


        #region Properties
        public int ErrorNo { get { return this.errorNo; } }
        public string ErrorInfo { get { return errorInfo; } }
        #endregion

        public string ToShortString()
        {
            return string.Format("[{0}]{1}", this.ErrorNo, this.ErrorInfo);
        }
    }
}
