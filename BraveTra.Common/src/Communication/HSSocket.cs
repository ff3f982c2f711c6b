/*
 * Wraps a connected TCP socket: a background thread reads frames of an 8-byte header and a body
 * and raises OnReceived for each, while Send writes whole frames under a lock. When the read loop
 * ends it raises OnStoped if Dispose was called first, and OnSocketDroped otherwise. HSClient
 * connects to the scheduler, forwards the three events of its HSSocket to its own subscribers and
 * starts the receive thread; handlers attached after Connect returns can miss the first frames.
 */
using System;
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Threading;

namespace BraveTra.Common.Communication
{
    /// <summary>
    /// 一帧数据：{int 包体长度, int 功能号, byte[] 包体}
    /// </summary>
    public class SocketReceiveArgs : EventArgs
    {
        public object[] Data { get; private set; }

        public SocketReceiveArgs(object[] data)
        {
            Data = data;
        }
    }

    /// <summary>
    /// 对方断开或收发出错
    /// </summary>
    public class SocketDropArgs : EventArgs
    {
        public Exception Exception { get; private set; }

        public SocketDropArgs(Exception exception)
        {
            Exception = exception;
        }
    }

    /// <summary>
    /// 一条已连接的Socket：后台线程按帧接收（帧格式见DataPacker），发送整帧
    /// </summary>
    public class HSSocket : IDisposable
    {
        /// <summary>
        /// Serialises Send callers so frames from different threads are not interleaved on the
        /// stream.
        /// </summary>
        private readonly object sendLock = new object();
        /// <summary>
        /// Set by Dispose before the socket closes; volatile so the receive thread sees it once its
        /// blocked read fails.
        /// </summary>
        private volatile bool stopped;

        public Socket Socket { get; private set; }

        public event EventHandler<SocketReceiveArgs> OnReceived;
        public event EventHandler<SocketDropArgs> OnSocketDroped;
        public event EventHandler OnStoped;

        public HSSocket(Socket socket)
        {
            Socket = socket;
        }

        public void Start()
        {
            new Thread(ReceiveLoop) { IsBackground = true, Name = "HSSocket" }.Start();
        }

        public void Send(byte[] frame)
        {
            lock (sendLock)
            {
                Socket.Send(frame);
            }
        }

        private void ReceiveLoop()
        {
            Exception error = null;
            try
            {
                // false leaves the socket open when the stream is disposed; closing it is left to
                // Dispose.
                using (NetworkStream stream = new NetworkStream(Socket, false))
                {
                    byte[] header = new byte[DataPacker.HeaderLength];
                    while (true)
                    {
                        // Blocks until all 8 bytes arrive and throws EndOfStreamException if the
                        // peer closes first, which ends the loop.
                        stream.ReadExactly(header);
                        int length = BinaryPrimitives.ReadInt32LittleEndian(header);
                        int funcid = BinaryPrimitives.ReadInt32LittleEndian(header.AsSpan(4));
                        // A zero length gives an empty body and the next read returns at once; a
                        // negative length makes the allocation throw, ending the loop as a drop.
                        byte[] body = new byte[length];
                        stream.ReadExactly(body);
                        // Handlers run on this receive thread and the next frame is not read until
                        // they return; an exception from a handler ends the loop like a read
                        // error.
                        OnReceived?.Invoke(this, new SocketReceiveArgs(new object[] { length, funcid, body }));
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }

            // Closing the socket in Dispose makes the blocked read throw, and this flag tells that
            // case apart from a peer close or network error.
            if (stopped)
            {
                OnStoped?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnSocketDroped?.Invoke(this, new SocketDropArgs(error));
            }
        }

        public void Dispose()
        {
            stopped = true;
            Socket.Close();
        }
    }

    /// <summary>
    /// 连接调度器的客户端
    /// </summary>
    public class HSClient : IDisposable
    {
        public HSSocket ClientSocket { get; private set; }

        public event EventHandler<SocketReceiveArgs> OnReceived;
        public event EventHandler<SocketDropArgs> OnSocketDroped;
        public event EventHandler OnStoped;

        public bool Connect(string ip, int port)
        {
            // An IPv4 TCP socket, so ip must be or resolve to an IPv4 address.
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                socket.Connect(ip, port);
            }
            catch (SocketException)
            {
                socket.Dispose();
                return false;
            }

            ClientSocket = new HSSocket(socket);
            // The lambdas read HSClient's events when raised, so handlers added later still get
            // later frames; sender is the HSSocket, not the HSClient.
            ClientSocket.OnReceived += (sender, e) => OnReceived?.Invoke(sender, e);
            ClientSocket.OnSocketDroped += (sender, e) => OnSocketDroped?.Invoke(sender, e);
            ClientSocket.OnStoped += (sender, e) => OnStoped?.Invoke(sender, e);
            ClientSocket.Start();
            return true;
        }

        public void Send(byte[] data)
        {
            // Throws until Connect succeeds; after Dispose ClientSocket stays set and sending on
            // the closed socket throws instead.
            if (ClientSocket == null) throw new InvalidOperationException("未连接调度器");
            ClientSocket.Send(data);
        }

        public void Dispose()
        {
            ClientSocket?.Dispose();
        }
    }
}
