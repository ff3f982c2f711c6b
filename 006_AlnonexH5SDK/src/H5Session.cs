/*
 * Declares the callback delegates and the session contract for talking to a server: connecting,
 * logging in or registering, building messages and sending them either synchronously with a
 * timeout or asynchronously, with session events that each pass the session to their handlers.
 * Batches are built by creating a batch message, adding requests to it, then reading its answer
 * info. The session also keeps an indexed list of server addresses that can be added, changed,
 * read and switched between.
 */
using System;
using static Alnonex.H5.SDK.H5SDK;

namespace Alnonex.H5.SDK
{
    /// <summary>
    /// 回调函数
    /// </summary>
    /// <param name="session">session</param>
    public delegate void OnStartEventHandler(ISession session);

    /// <summary>
    /// 回调函数
    /// </summary>
    /// <param name="session">session</param>
    /// <param name="response">response</param>
    public delegate void OnReceivedEventHandler(ISession session, IHsCommMessage response);

    /// <summary>
    /// 回调函数
    /// </summary>
    /// <param name="session">session</param>    
    public delegate void OnCloseEventHandler(ISession session, ErrorCode reason);

    /// <summary>
    /// 回调函数
    /// </summary>
    /// <param name="session">session</param>
    public delegate void OnCoreEventHandler(ISession session);

    /// <summary>
    /// 回调函数
    /// </summary>
    /// <param name="session">session</param>
    /// <param name="reason">reason</param>
    public delegate void OnErrorEventHandler(ISession session, ErrorCode reason);

    /// <summary>
    /// Disposable, so whoever owns a session should dispose it when finished with it.
    /// </summary>
    public interface ISession : IDisposable
    {
        bool Connected { get; }

        bool Logon { get; }

        string PeerIP { get; }

        ushort PeerPort { get; }

        ISessionOptions Options { get; }

        event OnStartEventHandler OnStartEvent;

        /// <summary>
        /// Handlers get both the session and the response, so one handler can serve several
        /// sessions.
        /// </summary>
        event OnReceivedEventHandler OnReceivedEvent;

        event OnCloseEventHandler OnCloseEvent;

        event OnErrorEventHandler OnErrorEvent;

        event OnCoreEventHandler OnCoreEvent;

        IHsCommMessage CreateMessage(int businessId, int functionId, int packetType);

        /// <summary>
        /// Returns the response message directly; the timeout is 10000 when the caller omits it.
        /// </summary>
        IHsCommMessage SyncCall(IHsCommMessage request, int timeout = 10000);

        /// <summary>
        /// Returns nothing, so unlike SyncCall this call itself hands back no response.
        /// </summary>
        void AsyncSend(IHsCommMessage request);

        IHsComMessageFactory GetMessageFactory();
        
        void AsyncConnect(string ip, ushort port); //异步连接

        void AsyncConnect(); //异步连接

        long GetTemplateFeature(int businessId, int functionId, int packetType);

        IHsCommMessage CreateBatchMessage();

        /// <summary>
        /// Takes the message produced by CreateBatchMessage as its second argument.
        /// </summary>
        int AddMessagetoBatch(IHsCommMessage request, IHsCommMessage batchMsg);

        IAnsBatch GetBatchInfo(IHsCommMessage batchMsg);

        IRegisterAnsInfo RegisterUser(string userName, string password, string phone, string email);
        
        ILoginAnsInfo LoginByUser(string userName, string password, string imei = null);
        
        ILoginAnsInfo LoginByToken(string token, string auth_id, string imei = null);

        int SwitchConnectIndex(int index);

        int AddIpAndPort(string ipaddr, ushort port);

        int ChangeIpAndPort(int index, string ipaddr, ushort port);

        /// <summary>
        /// The address comes back through the ref arguments, which C# requires the caller to assign
        /// before passing.
        /// </summary>
        int GetIpAndPort(int index, ref string ipaddr, ref ushort port);

        int GetAddressCount();

        int Logout();

        int Disconnect();
    }
}
