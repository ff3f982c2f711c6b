using System;

namespace Alnonex.H5.SDK
{
    /// <summary>
    /// 组
    /// </summary>
    public interface IGroup:IDisposable
    {
        /// <summary>
        /// Group记录个数
        /// </summary>
        int RecordCount { get; }

        /// <summary>
        /// 取得Group记录个数
        /// </summary>
        /// <returns></returns>        
        [Obsolete("建议使用RecordCount属性替代")]
        int GetRecordCount();

        /// <summary>
        /// 取得某下标的record
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        IRecord GetRecord(int num);
        /// <summary>
        /// 追加一个新的记录集
        /// </summary>
        /// <returns></returns>
        IRecord AddRecord();

        /// <summary>
        /// 追加多个新的记录集
        /// </summary>
        /// <returns></returns>
        void AddRecords(int count);
    }
}
