// Stand-in for the Alnonex.Framework.Communication surface of the trading-server (T2) SDK client:
// the factory that hands out the T2 handler and the handler's connect call, over T2.T2Connection.
using System;
using T2;

namespace Alnonex.Framework.Communication
{
    public interface ICommunication
    {
        IDBFactory DBFactory { get; }
    }

    public interface IDBFactory
    {
        IT2DataHandler GetT2Data();
    }

    public interface IT2DataHandler
    {
        bool Connected { get; }

        /// <summary>Connects to the server the ini names; throws when it cannot.</summary>
        void InitT2Connect(string configFile, int timeout);
    }

    public class DBFactory : IDBFactory
    {
        public IT2DataHandler GetT2Data()
        {
            return new T2DataHandler(T2Connection.Default);
        }
    }

    internal class T2DataHandler : IT2DataHandler
    {
        private readonly T2Connection connection;

        public T2DataHandler(T2Connection connection)
        {
            this.connection = connection;
        }

        public bool Connected
        {
            get { return connection.Connected; }
        }

        public void InitT2Connect(string configFile, int timeout)
        {
            try
            {
                connection.Open(configFile, timeout);
                HSLog.LogT2.Write(HSLogLevel.INFO, "T2 connected to " + connection.Server);
            }
            catch (Exception ex)
            {
                HSLog.LogT2.Write(HSLogLevel.ERROR, "T2 connect failed: " + ex.Message);
                throw;
            }
        }
    }

    public enum HSLogLevel
    {
        INFO,
        ERROR
    }

    /// <summary>The SDK's console log; messages below LogLevel are left out.</summary>
    public class HSLog
    {
        public static readonly HSLog LogT2 = new HSLog();

        public HSLogLevel LogLevel { get; set; } = HSLogLevel.INFO;

        internal void Write(HSLogLevel level, string message)
        {
            if (level >= LogLevel) Console.WriteLine(message);
        }
    }
}
