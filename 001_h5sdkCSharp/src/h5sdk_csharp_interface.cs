/*
 * Managed wrappers that each hold one raw pointer to a native SDK object, plus abstract callback
 * bases for session and velocimetry events and a plain endpoint data class. Every public Dispose
 * calls Dispose(true) and then suppresses finalization. CH5Session and CH5ISdkCallbackInterface
 * refer to each other through internal fields, linking a session to its event handler.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
namespace h5sdkCSharp
{
    //主要类的包装
    public partial class CH5AnsBatch : IDisposable
    {           
        /// <summary>
        /// Set only by the constructor. Neither Release nor Dispose frees the native object; both
        /// just clear this field.
        /// </summary>
        private unsafe AnsBatch* m_pSelf;   

        public unsafe CH5AnsBatch(AnsBatch* self)  
        {
            m_pSelf = self;
        }       

        public unsafe void Release()  
        {
            m_pSelf = null;
        }
        #region IDisposable
        /// <summary>
        /// When disposing is false nothing happens. When true the pointer is cleared, so later use
        /// of this wrapper sees null.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                m_pSelf = null;
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            // This stops the garbage collector from running a finalizer after an explicit Dispose.
            GC.SuppressFinalize(this);
        }
        #endregion
    }


    public partial class CH5LoginAnsInfo : IDisposable
    {
        /// <summary>
        /// The pointer is stored exactly as passed to the constructor, including null.
        /// </summary>
        private unsafe LoginAnsInfo* m_pSelf;     

        public unsafe CH5LoginAnsInfo(LoginAnsInfo* self)     
        {
            m_pSelf = self;
        }
        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }


    public partial class CH5RegisterAnsInfo : IDisposable
    {        
        private unsafe RegisterAnsInfo* m_pSelf;    

        public unsafe CH5RegisterAnsInfo(RegisterAnsInfo* self)     
        {
            m_pSelf = self;            
        }
        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }


    public partial class CH5ChangeAnsInfo : IDisposable
    {        
        private unsafe ChangeAnsInfo* m_pSelf;    

        public unsafe CH5ChangeAnsInfo(ChangeAnsInfo* self)     
        {
            m_pSelf = self;
        }
        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }


    public partial class CH5IHsCommTagItem : IDisposable
    {          
        /// <summary>
        /// The tag item pointer used by the raw-data read behind GetString.
        /// </summary>
        private unsafe IHsCommTagItem* m_HsCommTagItem;    

        //@brief   根据特定索引值取得TagItem的字符串值
        //@para    iIndex                    [IN]特定索引值
        //@return  失败返回NULL; 成功返回字符串;
        public string GetString(int iIndex)   
        {
            // A null result means the read failed, and it is returned as null rather than an empty
            // string.
            byte[] data = GetRawData(iIndex);
            if (data == null)
            {
                return null;
            }
            // The bytes are decoded as UTF-8. For example, {0x41, 0x42} gives "AB", and a
            // zero-length array gives "". Invalid sequences become U+FFFD.
            return Encoding.GetEncoding("utf-8").GetString(data);
        }
        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }


    public partial class CH5IBizResultSet : IDisposable
    {        
        private unsafe IBizResultSet* m_BizResultSet;    
        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }


    public partial class CH5IRecord : IDisposable
    {        
        private unsafe IRecord* m_Record;
        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }


    public partial class CH5IGroup : IDisposable
    {
        private unsafe IGroup* m_Group;   

        /// <summary>
        /// A wrapper built this way has a null pointer until something assigns one.
        /// </summary>
        public unsafe CH5IGroup()      
        {
            m_Group = null;
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    public partial class CH5IHsComMessageFactory : IDisposable
    {         
      private unsafe IHsComMessageFactory* m_lpMsgFactory;  

      public unsafe CH5IHsComMessageFactory()      
      {
            m_lpMsgFactory = null;
        }
        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }


    public partial class CH5IHsCommMessage : IDisposable
    {        
        private unsafe IHsCommMessage* m_HsCommMessage;   

        public unsafe CH5IHsCommMessage()     
        {
            m_HsCommMessage = null;
        }

        /// <summary>
        /// This constructor wraps an existing native message pointer without copying it.
        /// </summary>
        public unsafe CH5IHsCommMessage(IHsCommMessage* HsCommMessage)     
        {
            this.m_HsCommMessage = HsCommMessage;
        }

        /// <summary>
        /// Returns the raw pointer so it can be handed back to native calls; it may be null for a
        /// wrapper built with the empty constructor.
        /// </summary>
        public unsafe IHsCommMessage* GetIHsCommMessage()     
        {
            return m_HsCommMessage;
        }
        /// <summary>
        /// The previous pointer is replaced without being released.
        /// </summary>
        public unsafe void SetIHsCommMessage(IHsCommMessage* HsCommMessage)     
        {
            this.m_HsCommMessage = HsCommMessage;
        }
        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }


    public partial class CH5SessionOptions : IDisposable
    {        
        private unsafe SessionOptions* m_SessionOptions;
        /// <summary>
        /// H5CreateSession reads this pointer and returns null when it is null.
        /// </summary>
        public unsafe SessionOptions* GetSessionOption()     
        {
            return m_SessionOptions;
        }
        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }


    public partial class CH5Session : IDisposable
    {
        /// <summary>
        /// The handler for this session's events; being internal, it can only be set from within
        /// this assembly.
        /// </summary>
        internal CH5ISdkCallbackInterface m_callback;      
        private unsafe Session* m_Session;
        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }


    //处理回调的虚拟类
    public abstract class CH5ISdkCallbackInterface
    {        
        /// <summary>
        /// A back-reference to the session this handler serves, the counterpart of
        /// CH5Session.m_callback.
        /// </summary>
        internal CH5Session m_lpSession;   
        public CH5ISdkCallbackInterface()     
        {
        }       

        //@brief SESSION连接成功的回调函数
        //@para   session   [OUT]会话句柄
        public abstract void OnConnect(CH5Session session, string peerIp, int peerPort, string localIp, int localPort);

        //@brief SESSION认证成功的回调函数
        //@para   session   [OUT]会话句柄
        public abstract void OnSdkLogin(CH5Session session);

        //@brief 接收到消息的回调函数
        // @para  session        [OUT]会话句柄
        //@para  response   [OUT]待解析的消息
        public abstract void OnReceived(CH5Session session, CH5IHsCommMessage response);

        //@brief 连接被关闭的回调函数
        //@para  session        [OUT]会话句柄
        //@para  reason     [OUT]连接关闭原因
        public abstract void OnClose(CH5Session session, int reason);

        //@brief 在其他回调中发生错误后的回调函数，用户可获取此错误号，并做相应处理
        //@para  session        [OUT]会话句柄
        //@para  errorNo    [OUT]连接发生的错误信息
        public abstract void OnError(CH5Session session, int errorNo);

        //@brief 底层的SDK相关的事件触发
        //@para  session        [OUT]会话句柄
        public abstract void OnCore(CH5Session session);

    }
    


    /// <summary>
    /// A plain data holder. Release and Dispose(bool) are empty, so Dispose only suppresses
    /// finalization.
    /// </summary>
    public class CH5Endpoint : IDisposable
    {        
        /// <summary>
        /// Starts with no user data, no IP and port 0, so callers must fill these in before use.
        /// </summary>
        public CH5Endpoint()    
        {
            userData = null;
            ip = null;
            port = 0;
        }

        private void Release()
        {
        }
        
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public byte[] userData;
        public string ip;
        public ushort port;
    }
    

    /// <summary>
    /// Subclasses receive per-endpoint success results (delay and load) or failure results, then a
    /// single completion call; each handler returns an int.
    /// </summary>
    public abstract class CH5VelocimetryCallbackInterface
    {        
        public CH5VelocimetryCallbackInterface()     
        {
        }

        //运行成功
        public abstract int OnVelocimetrySucceed(CH5Endpoint endpoint, int delay, int load);

        //运行失败
        public abstract int OnVelocimetryFail(CH5Endpoint endpoint, CH5VelocimetryErrorNo errorNo);

        //全部运行完毕
        public abstract int OnVelocimetryComplete();
    }


    public partial class CH5Velocimetry : IDisposable
    {        
        /// <summary>
        /// Comes from the native pointer that H5CreateVelocimetry checks for null before
        /// constructing this wrapper.
        /// </summary>
        private unsafe Velocimetry* m_Velocimetry;   

        public unsafe CH5Velocimetry(Velocimetry* velocimetry)     
        {
            m_Velocimetry = velocimetry;
        }
        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
