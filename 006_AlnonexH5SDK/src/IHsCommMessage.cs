using System;

namespace Alnonex.H5.SDK
{
    /// <summary>
    /// SDK核心数据对象
    /// </summary>
    public interface IHsCommMessage : IDisposable
    {
        /// <summary>
        /// 功能号
        /// </summary>
        uint FunctionID { get; set; }
        /// <summary>
        /// 包类型
        /// </summary>
        uint PacketType { get; set; }
        /// <summary>
        /// 业务线ID
        /// </summary>
        uint BizID { get; set; }
        /// <summary>
        /// 错误号
        /// </summary>
        uint ErrorNo { get; }
        /// <summary>
        /// 错误信息
        /// </summary>
        string ErrorInfo { get; }
        /// <summary>
        /// 取得域对象
        /// </summary>
        /// <param name="fieldTag"></param>
        /// <returns></returns>
        IHsCommTagItem GetItem(int fieldTag);
        /// <summary>
        /// 取得业务数据集对象
        /// </summary>
        /// <param name="fieldTag"></param>
        /// <returns></returns>
        IBizResultSet GetBizResultSet(int fieldTag);
        /// <summary>
        /// 判断某域是否存在
        /// </summary>
        /// <param name="fieldTag"></param>
        /// <returns></returns>
        bool IsExist(int fieldTag);
        /// <summary>
        /// 清除掉指定域
        /// </summary>
        /// <param name="fieldTag"></param>
        void RemoveTag(int fieldTag);
        /// <summary>
        /// 向环状链表结尾添加一个组
        /// </summary>
        /// <param name="groupTag"></param>
        /// <returns></returns>
        IGroup SetGroup(int groupTag);
        /// <summary>
        /// 根据组标识取得组对象
        /// </summary>
        /// <param name="groupTag"></param>
        /// <returns></returns>
        IGroup GetGroup(int groupTag);
        /// <summary>
        /// 发送前添加时戳(使用GMT时间)
        /// </summary>
        /// <param name="timeStamp"></param>
        void AddTimeStamp(string timeStamp);
        /// <summary>
        /// 发送之前添加一个客户端站点信息
        /// </summary>
        /// <param name="track"></param>
        void AddTrack(string track);
        /// <summary>
        /// 发送之前添加一个客户端站点信息
        /// </summary>
        /// <param name="track"></param>
        void AddIntTrack(int track);
        /// <summary>
        /// 取得消息的页眉记录对象
        /// </summary>
        /// <returns></returns>
        IRecord GetHead();
        /// <summary>
        /// 取得消息的主体记录对象
        /// </summary>
        /// <returns></returns>
        IRecord GetBody();
        /// <summary>
        /// 克隆一份当前消息对象
        /// </summary>
        /// <returns></returns>
        IHsCommMessage Clone();
        /// <summary>
        /// 复制一份当前消息对象
        /// </summary>
        /// <returns></returns>
        IHsCommMessage Duplicate();
        /// <summary>
        /// 从一个消息对象中复制数据，并附加到当前消息对象中
        /// </summary>
        /// <param name="hsMessage"></param>
        void CopyFrom(IHsCommMessage hsMessage);
        /// <summary>
        /// 清空消息对象
        /// </summary>
        void Clear();
        /// <summary>
        /// 返回最后的错误信息
        /// </summary>
        /// <returns></returns>
        string GetLastErrInfo();
        /// <summary>
        /// 取得错误描述信息
        /// </summary>
        /// <param name="errorNo"></param>
        /// <returns></returns>
        [Obsolete("请使用IH5SdkAdapter的H5GetErrorStringByErrorNo方法获取错误信息", true)]
        string H5GetErrorStringByErrorNo(int errorNo);

        /// <summary>
        ///     为消息设置缓冲区，准备通过网络发送
        /// </summary>
        /// <param name="msgBuffer"></param>
        void SetBuffer(byte[] msgBuffer);

        /// <summary>
        /// 取得流格式的消息缓冲区
        /// </summary>
        /// <returns></returns>
        byte[] GetBuffer();
    }
}
