/*
 * Wraps a native message and exposes its header values, fields, groups, head and body records and
 * raw buffer. Each accessor that returns a native sub-object wraps it in a new HsCommTagItem,
 * BizResultSet, Group or Record and turns a native null into null; groups and records also get
 * this message, so they can report failures against it. Calls that return a status code throw
 * H5MessageException on any non-zero result, carrying the native last-error text and the current
 * business and function IDs. Dispose clears the native message and then releases it.
 */
using System;
using System.Text;
using h5sdkCSharp;

namespace Alnonex.H5.SDK
{
    /// <summary>
    /// SDK核心数据对象
    /// </summary>
    public class HsCommMessage : IHsCommMessage, IDisposable
    {
        /// <summary>
        /// Native message this wrapper forwards to; either made new by the public constructor or
        /// taken over from a native result by the internal one.
        /// </summary>
        private CH5IHsCommMessage _mgrHsCommMessage;

        public HsCommMessage()
        {
            // Makes an empty native message, e.g. to build a request from scratch.
            _mgrHsCommMessage = new CH5IHsCommMessage();
        }

        internal HsCommMessage(CH5IHsCommMessage mgrHsCommMessage)
        {
            _mgrHsCommMessage = mgrHsCommMessage;
        }

        #region IDisposable 成员

        public void Dispose()
        {
            // Contents are cleared first, then the native object itself is disposed.
            _mgrHsCommMessage.Clear();            
            _mgrHsCommMessage.Dispose();
        }

        #endregion

        /// <summary>
        /// Lets CopyFrom reach the native object inside another HsCommMessage.
        /// </summary>
        internal CH5IHsCommMessage MgrHsCommMessage
        {
            get { return _mgrHsCommMessage; }
        }

        /// <summary>
        /// 功能号
        /// </summary>
        public uint FunctionID
        {
            get
            {
                return (uint) _mgrHsCommMessage.GetFunction();
            }
            set
            {
                _mgrHsCommMessage.SetFunction(value);
            }
        }
        /// <summary>
        /// 包类型
        /// </summary>
        public uint PacketType
        {
            get
            {
                return (uint)_mgrHsCommMessage.GetPacketType();
            }
            set
            {
                _mgrHsCommMessage.SetPacketType(value);
            }
        }

        /// <summary>
        /// 业务线ID
        /// </summary>
        public uint BizID
        {
            get
            {
                return (uint)_mgrHsCommMessage.GetBizID();
            }
            set
            {
                _mgrHsCommMessage.SetBizID(value);
            }
        }

        /// <summary>
        /// 错误号
        /// </summary>
        public uint ErrorNo
        {
            get 
            {   
                return _mgrHsCommMessage.GetItem(19).GetInt32(0);
            }
        }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorInfo
        {
            get 
            {                
                return _mgrHsCommMessage.GetItem(20).GetString(0);
            }
        }

        /// <summary>
        /// 取得域对象
        /// </summary>
        /// <param name="fieldTag"></param>
        /// <returns></returns>
        public IHsCommTagItem GetItem(int fieldTag)
        {
            CH5IHsCommTagItem mgrHsCommTagItem = _mgrHsCommMessage.GetItem(fieldTag);
            if (mgrHsCommTagItem != null)
            {
                return new HsCommTagItem(mgrHsCommTagItem);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 取得业务数据集对象
        /// </summary>
        /// <param name="fieldTag"></param>
        /// <returns></returns>
        public IBizResultSet GetBizResultSet(int fieldTag)
        {
            CH5IBizResultSet mgrBizResultSet = _mgrHsCommMessage.GetBizResultSet(fieldTag);
            if (mgrBizResultSet != null)
            {
                return new BizResultSet(mgrBizResultSet);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 判断某域是否存在
        /// </summary>
        /// <param name="fieldTag"></param>
        /// <returns></returns>
        public bool IsExist(int fieldTag)
        {
            // Any non-zero native result counts as present, so the check does not depend on the
            // value being exactly 1.
            return (!(_mgrHsCommMessage.IsExist(fieldTag) == 0));
        }
        
        /// <summary>
        /// 清除掉指定域
        /// </summary>
        /// <param name="fieldTag"></param>
        public void RemoveTag(int fieldTag)
        {
            int nRtn = _mgrHsCommMessage.RemoveTag(fieldTag);
            if (nRtn != 0)
            {
                // The error text is read from the native message right after the failure, and
                // BizID and FunctionID are read back from the message to identify it.
                throw new H5MessageException(nRtn, GetLastErrInfo(), BizID, FunctionID);
            }
        }

        /// <summary>
        /// 向消息中加入一个组，并返回组对象
        /// </summary>
        /// <param name="groupTag">组标识</param>
        /// <returns>组对象</returns>
        public IGroup SetGroup(int groupTag)
        {
            
            CH5IGroup mgrGroup = _mgrHsCommMessage.SetGroup(groupTag);
            if (mgrGroup != null)
            {
                // The new Group gets this message as owner, so its failures can report this
                // message's details.
                return new Group(mgrGroup, this);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 从环形链表的末尾向前取得指定标识的组对象
        /// </summary>
        /// <param name="groupTag"></param>
        /// <returns></returns>
        public IGroup GetGroup(int groupTag)
        {
            CH5IGroup mgrGroup = _mgrHsCommMessage.GetGroup(groupTag);
            if (mgrGroup != null)
            {
                return new Group(mgrGroup, this);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 为消息设置缓冲区，准备通过网络发送
        /// </summary>
        /// <returns></returns>
        public void SetBuffer(byte[] msgBuffer)
        {
            // The whole array is passed with its own length; a null array throws
            // NullReferenceException at msgBuffer.Length before any native call.
            int nRtn = _mgrHsCommMessage.SetBuffer(msgBuffer, msgBuffer.Length);
            if (nRtn != 0)
            {
                throw new H5MessageException(nRtn, GetLastErrInfo(), BizID, FunctionID);
            }

        }

        /// <summary>
        /// 取得流格式的消息缓冲区
        /// </summary>
        /// <returns></returns>
        public byte[] GetBuffer()
        {
            return _mgrHsCommMessage.GetBuffer();
        }
        
        /// <summary>
        /// 发送前添加时戳(使用GMT时间)
        /// </summary>
        /// <param name="timeStamp"></param>
        public void AddTimeStamp(string timeStamp)
        {
            int nRtn = _mgrHsCommMessage.AddTimeStamp(timeStamp);
            if (nRtn != 0)
            {
                throw new H5MessageException(nRtn, GetLastErrInfo(), BizID, FunctionID);
            }
        }

        /// <summary>
        /// 发送之前添加一个客户端站点信息
        /// 注：最多只能添加32个track，而且字符串track的长度最多只能为31位。超过此限制的track，SDK将会直接丢弃。
        /// </summary>
        /// <param name="track"></param>
        public void AddTrack(string track)
        {
            int nRtn = _mgrHsCommMessage.AddTrack(track);
            if (nRtn != 0)
            {
                throw new H5MessageException(nRtn, GetLastErrInfo(), BizID, FunctionID);
            }
        }

        /// <summary>
        /// 发送之前添加一个客户端站点信息
        /// </summary>
        /// <param name="track"></param>
        public void AddIntTrack(int track)
        {
            int nRtn = _mgrHsCommMessage.AddIntTrack(track);
            if (nRtn != 0)
            {
                throw new H5MessageException(nRtn, GetLastErrInfo(), BizID, FunctionID);
            }
        }

        /// <summary>
        /// 取得消息的页眉记录对象
        /// </summary>
        /// <returns></returns>
        public IRecord GetHead()
        {
            CH5IRecord mgrRecord = _mgrHsCommMessage.GetHead();
            if (mgrRecord != null)
            {
                // Head and body records carry this message as owner, so their RemoveTag,
                // RemoveGroup and CopyFrom failures report its error text and IDs.
                return new Record(mgrRecord, this);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 取得消息的主体记录对象
        /// </summary>
        /// <returns></returns>
        public IRecord GetBody()
        {

            CH5IRecord mgrRecord = _mgrHsCommMessage.GetBody();
            if (mgrRecord != null)
            {
                return new Record(mgrRecord, this);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 克隆一份当前消息对象
        /// </summary>
        /// <returns></returns>
        public IHsCommMessage Clone()
        {
            CH5IHsCommMessage mgrHsCommMessage = _mgrHsCommMessage.Clone();
            if (mgrHsCommMessage != null)
            {
                return new HsCommMessage(mgrHsCommMessage);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 复制一份当前消息对象
        /// </summary>
        /// <returns></returns>
        public IHsCommMessage Duplicate()
        {
            CH5IHsCommMessage mgrHsCommMessage = _mgrHsCommMessage.Duplicate();
            if (mgrHsCommMessage != null)
            {
                return new HsCommMessage(mgrHsCommMessage);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 从一个消息对象中复制数据，并附加到当前消息对象中
        /// </summary>
        /// <param name="hsMessage"></param>
        public void CopyFrom(IHsCommMessage hsMessage)
        {
            // The argument must be an HsCommMessage; the cast throws InvalidCastException for any
            // other IHsCommMessage, and a non-zero status throws as in the other calls.
            int nRtn = _mgrHsCommMessage.CopyFrom(((HsCommMessage)hsMessage).MgrHsCommMessage);
            if (nRtn != 0)
            {
                throw new H5MessageException(nRtn, _mgrHsCommMessage.GetLastErrInfo(), BizID, FunctionID);
            }
        }

        /// <summary>
        /// 清空消息对象
        /// </summary>
        public void Clear()
        {
            _mgrHsCommMessage.Clear();
        }

        /// <summary>
        /// 返回最后的错误信息
        /// </summary>
        /// <returns></returns>
        public string GetLastErrInfo()
        {
            return _mgrHsCommMessage.GetLastErrInfo();
        }

        /// <summary>
        /// Obsolete with error set to true, so any call written against it fails to compile; the
        /// body still forwards to the native error lookup.
        /// </summary>
        [Obsolete("请使用IH5SdkAdapter的H5GetErrorStringByErrorNo方法获取错误信息",true)]
        public string H5GetErrorStringByErrorNo(int errorNo)
        {
            return CPH5Interface.H5GetErrorStringByErrorNo(errorNo);
        }
    }
}
