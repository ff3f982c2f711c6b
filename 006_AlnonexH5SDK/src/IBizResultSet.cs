namespace Alnonex.H5.SDK
{
    /// <summary>
    /// 业务数据集
    /// </summary>
    public interface IBizResultSet
    {
        /// <summary>
        /// 判断业务数据集是否为空
        /// </summary>
        bool IsEmpty { get; }
        /// <summary>
        /// 游标是否结尾
        /// </summary>
        bool IsEOF { get; }
        /// <summary>
        /// 取得业务数据集行数
        /// </summary>
        int Lines { get; }

        /// <summary>
        /// 取得某域
        /// </summary>
        /// <param name="fieldTag">域标识</param>
        /// <returns>域</returns>
        IHsCommTagItem GetItem(int fieldTag);
        /// <summary>
        /// 移动记录集游标
        /// </summary>
        /// <returns></returns>
        bool Next();
        /// <summary>
        /// 判断业务数据集中是否存在这一个域
        /// </summary>
        /// <param name="fieldTag">域标识</param>
        /// <returns></returns>
        bool IsExist(int fieldTag);
        /// <summary>
        /// 记录集游标归位
        /// </summary>
        void BeginTour();

        /// <summary>
        /// 使用请求中设置的域范围
        /// </summary>
        /// <param name="tagID"></param>
        /// <returns></returns>
        IHsCommTagItem GetPureTag(out ushort tagID);
    }
}
