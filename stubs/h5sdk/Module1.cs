// Stand-in for the native quote SDK's exported functions (Module1) and its native handle types.
// Each handle type is an unmanaged struct holding a GC handle to the managed object that does the
// work (H5Message, H5Record, SessionCore, ...); the CH5* wrappers own their handles and free them on
// Dispose or finalization. Callbacks to CH5ISdkCallbackInterface run on one callback thread started
// by StartSetCallback. Log lines go to h5sdk.log in the log path.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace h5sdkCSharp
{
    public struct SessionOptions { private IntPtr target; }
    public struct Session { private IntPtr target; }
    public struct IHsCommMessage { private IntPtr target; }
    public struct IHsCommTagItem { private IntPtr target; }
    public struct IRecord { private IntPtr target; }
    public struct IGroup { private IntPtr target; }
    public struct IBizResultSet { private IntPtr target; }
    public struct IHsComMessageFactory { private IntPtr target; }
    public struct AnsBatch { private IntPtr target; }
    public struct LoginAnsInfo { private IntPtr target; }
    public struct RegisterAnsInfo { private IntPtr target; }
    public struct ChangeAnsInfo { private IntPtr target; }
    public struct Velocimetry { private IntPtr target; }

    /// <summary>Speed-test failure codes (same values as the managed layer's VelocimetryErrorNo).</summary>
    public enum CH5VelocimetryErrorNo
    {
        TIME_OUT = 1,
        USER_CANCEL = 2,
        PORT_NOT_OPEN = 3,
        SERVER_CLOSE = 4
    }

    /// <summary>Allocates, resolves and frees the native handles.</summary>
    internal static unsafe class H5Handle
    {
        public static T* New<T>(object target) where T : unmanaged
        {
            IntPtr* p = (IntPtr*)NativeMemory.Alloc((nuint)sizeof(IntPtr));
            *p = GCHandle.ToIntPtr(GCHandle.Alloc(target));
            return (T*)p;
        }

        public static object Target(void* p)
        {
            return p == null ? null : GCHandle.FromIntPtr(*(IntPtr*)p).Target;
        }

        public static void Free(void* p)
        {
            if (p == null) return;
            GCHandle.FromIntPtr(*(IntPtr*)p).Free();
            NativeMemory.Free(p);
        }
    }

    public static unsafe class Module1
    {
        internal const int ErrDisconnected = -1, ErrParam = -2, ErrTimeout = -3, ErrRetries = -4, ErrUnauthorized = 1010;
        internal const string Version = "H5SDK stand-in 1.0";

        private static readonly Dictionary<int, string> ErrorTexts = new Dictionary<int, string>
        {
            { 0, "Success" }, { ErrDisconnected, "Disconnected" }, { ErrParam, "Invalid parameter" },
            { ErrTimeout, "Timeout" }, { ErrRetries, "Reconnect retries exhausted" }, { ErrUnauthorized, "Unauthorized" }
        };
        private static readonly ConcurrentDictionary<int, IntPtr> NativeTexts = new ConcurrentDictionary<int, IntPtr>();
        private static readonly List<SessionCore> Sessions = new List<SessionCore>();
        private static BlockingCollection<Action> _callbacks;
        private static string _logPath;
        internal static string DataPath;
        internal static bool AutoConnect = true;

        public static sbyte* GetSdkVersion() { return NativeText(int.MinValue, Version); }

        public static sbyte* GetErrorStringByErrorNo(int errorNo)
        {
            string text;
            if (!ErrorTexts.TryGetValue(errorNo, out text)) text = "Error " + errorNo;
            return NativeText(errorNo, text);
        }

        private static sbyte* NativeText(int key, string text)
        {
            return (sbyte*)NativeTexts.GetOrAdd(key, k => Marshal.StringToHGlobalAnsi(text));
        }

        public static SessionOptions* CreateSessionOptions() { return H5Handle.New<SessionOptions>(new OptionsCore()); }

        public static Session* CreateSession(SessionOptions* options)
        {
            SessionCore core = new SessionCore((OptionsCore)H5Handle.Target(options));
            lock (Sessions) Sessions.Add(core);
            return H5Handle.New<Session>(core);
        }

        public static Velocimetry* CreateVelocimetry() { return H5Handle.New<Velocimetry>(new VelocimetryCore()); }

        /// <summary>Starts the callback thread; 0 on success.</summary>
        public static int StartSetCallback()
        {
            lock (Sessions)
            {
                if (_callbacks != null) return 0;
                _callbacks = new BlockingCollection<Action>();
                BlockingCollection<Action> queue = _callbacks;
                Thread t = new Thread(() =>
                {
                    foreach (Action a in queue.GetConsumingEnumerable())
                    {
                        try { a(); } catch (Exception ex) { Log("callback failed: " + ex.Message); }
                    }
                }) { IsBackground = true, Name = "h5sdk callbacks" };
                t.Start();
            }
            return 0;
        }

        /// <summary>Connects every session that has a callback and is not started yet; 0 on success.</summary>
        public static int StartAllSessions()
        {
            if (_callbacks == null) return ErrParam;
            List<SessionCore> list;
            lock (Sessions) list = new List<SessionCore>(Sessions);
            foreach (SessionCore s in list)
            {
                if (s.Callback != null && !s.Started && AutoConnect) s.AsyncConnect(null, 0);
            }
            return 0;
        }

        /// <summary>Closes every session; 1 on success.</summary>
        public static int StopAllSessions()
        {
            List<SessionCore> list;
            lock (Sessions) { list = new List<SessionCore>(Sessions); Sessions.Clear(); }
            foreach (SessionCore s in list) s.Close();
            return 1;
        }

        internal static void Post(Action action)
        {
            BlockingCollection<Action> queue = _callbacks;
            if (queue != null) queue.Add(action);
        }

        public static void SetH5DataPath(sbyte* path)
        {
            DataPath = new string(path);
            Directory.CreateDirectory(DataPath);
        }

        public static void SetH5LogPath(sbyte* path)
        {
            string dir = new string(path);
            Directory.CreateDirectory(dir);
            _logPath = Path.Combine(dir, "h5sdk.log");
            Log(Version + " log started");
        }

        public static void SetSdkParamPath(sbyte* path) { }

        public static void SetInitAutoConnectFlag(bool autoconnect) { AutoConnect = autoconnect; }

        /// <summary>Only "no proxy" (type 0) is served: the stand-in connects directly.</summary>
        public static int SetProxyOptions(int type, sbyte* ip, ushort port, sbyte* username, sbyte* password)
        {
            return type == 0 ? 0 : ErrParam;
        }

        internal static void Log(string line)
        {
            string path = _logPath;
            if (path == null) return;
            lock (ErrorTexts) File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + line + Environment.NewLine);
        }
    }
}
