/*
 * Message-level exception that adds business, function and group ids, each 0 when not given. Its
 * ToShortString hides the base one with the same output, "[code]text", and leaves the ids out.
 */
namespace Alnonex.H5.SDK
{
    public class H5MessageException : H5Exception
    {
        #region 构造
        public H5MessageException(int errorNo, string errorInfo, uint bizID = 0, uint funcId = 0, uint groupId = 0)
            : base(errorNo, errorInfo)
        {
            this.BizId = bizID;
            this.FunctionId = funcId;
            this.GroupId = groupId;
        }


        #endregion

        #region Properties
        public uint BizId { get; set; }
        public uint FunctionId { get; set; }
        public uint GroupId { get; set; }

        public string ToShortString()
        {
            return string.Format("[{0}]{1}", this.ErrorNo, this.ErrorInfo);
        }
        #endregion
    }
}
