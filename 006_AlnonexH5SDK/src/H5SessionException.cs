/*
 * Session-level exception. FunctionId stays 0 unless the three-argument constructor is used, and
 * that constructor takes the function id first, before the error code. ToShortString prints only
 * "[code]text".
 */
namespace Alnonex.H5.SDK
{
    /// <summary>
    /// 会话异常描述类
    /// </summary>
    public class H5SessionException : H5Exception
    {
        #region 构造
        public H5SessionException(int errorNo, string errorInfo) : base(errorNo, errorInfo) { }

        public H5SessionException(int functionId, int errorNo, string errorInfo)
            : base(errorNo, errorInfo)
        {
            this.FunctionId = functionId;
        }

        #endregion

        #region Properties
        /// <summary>
        /// 与此异常对应的功能号
        /// </summary>
        public int FunctionId { get; set; }

        public string ToShortString()
        {
            return string.Format("[{0}]{1}", this.ErrorNo, this.ErrorInfo);
        }
        #endregion
    }
}
