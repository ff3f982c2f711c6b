using h5sdkCSharp;

namespace Alnonex.H5.SDK
{
    /// <summary>
    /// 回调应答结果
    /// </summary>
    public interface IAnsweredResult
    {
        /// <summary>
        /// 是否有异常错误
        /// </summary>
        bool HasError { get; }
        /// <summary>
        /// 错误信息
        /// </summary>
        string Error { get; }
    }
}
