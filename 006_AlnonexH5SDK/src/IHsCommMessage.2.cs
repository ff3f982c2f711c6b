using System;
using H5SDK;

namespace Alnonex.H5.SDK
{
    /// <summary>
    /// A tagged message carrying function, packet type and business ids, with a head and body
    /// record; disposable, so release it when done.
    /// </summary>
    public interface IHsCommMessage : IDisposable
    {
        uint FunctionID { get; set; }

        uint PacketType { get; set; }

        uint BizID { get; set; }
        
        uint ErrorNo { get; }

        string ErrorInfo { get; }

        IHsCommTagItem GetItem(int fieldTag);

        IBizResultSet GetBizResultSet(int fieldTag);

        bool IsExist(int fieldTag);

        void RemoveTag( int fieldTag );

        IGroup SetGroup(int groupTag);

        IGroup GetGroup(int groupTag);

        void SetBuffer(byte[] msgBuffer);

        byte[] GetBuffer();

        void AddTimeStamp(string timeStamp);

        void AddTrack( string track );

        void AddIntTrack(int track);

        IRecord GetHead();

        IRecord GetBody();

        /// <summary>
        /// Clone and Duplicate are both declared, so callers should not assume they behave the
        /// same.
        /// </summary>
        IHsCommMessage Clone();

        IHsCommMessage Duplicate();

        void CopyFrom(IHsCommMessage hsMessage);

        void Clear();

        string GetLastErrInfo();
        
        /// <summary>
        /// Marked with error set to true, so any call to this member fails to compile; the
        /// adapter-level lookup is the one to use.
        /// </summary>
        [Obsolete("请使用IH5SdkAdapter的H5GetErrorStringByErrorNo方法获取错误信息", true)]
        string H5GetErrorStringByErrorNo(int errorNo);

    }
}
