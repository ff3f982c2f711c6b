// Example of the quote SDK: logs in to a quote server on 127.0.0.1 and asks for its server info.
// Usage: H5Sdk <port> [user] [password] [appKey] [appSecret]
using System;
using Alnonex.H5.SDK;

internal static class Program
{
    private static int Main(string[] args)
    {
        // The port is the required first argument; if it is missing, the index throws, and if it
        // is not a number, ushort.Parse throws.
        ushort port = ushort.Parse(args[0]);
        string user = args.Length > 1 ? args[1] : "demo", password = args.Length > 2 ? args[2] : "demo123";
        IH5SdkAdapter adapter = H5SDK.CreateH5SdkAdapter(args.Length > 3 ? args[3] : "quote-app", args.Length > 4 ? args[4] : "quote-secret");
        Console.WriteLine("SDK version: " + adapter.Version);

        ISessionOptions options = adapter.CreateSessionOptions();
        options.SetServerIp("127.0.0.1");
        options.SetServerPort(port);
        options.ReconnInterval = 1;
        options.ReconnRetries = 2;
        options.UserName = user;
        options.Password = password;
        ISession session = adapter.CreateSession(options);
        // Every message pushed on the session is printed with its function id and packet type.
        session.OnReceivedEvent += (s, msg) => Console.WriteLine("received function " + msg.FunctionID + ", packet type " + msg.PacketType);

        // The value is read as the number of sessions logged in, so with one session created, 1
        // means that session is up.
        int logon = adapter.StartAllSessions();
        Console.WriteLine("sessions logged in: " + logon);
        if (logon == 1)
        {
            IHsCommMessage request = session.CreateMessage(H5TagDef.BIZ_H5PROTO, H5TagDef.H5SDK_SERVER_INFO, H5TagDef.REQUEST);
            // SyncCall waits for the answer with a timeout of 5000, and the using block disposes
            // the answer afterwards.
            using (IHsCommMessage answer = session.SyncCall(request, 5000))
            {
                Console.WriteLine("server: " + answer.GetItem(H5TagDef.H5SDK_TAG_SERVER_NAME).GetString(0) + ", online: " + answer.GetItem(H5TagDef.H5SDK_TAG_CURR_ONLINE_COUNT).GetInt32(0));
            }
            session.Logout();
        }
        // Sessions are stopped whether or not the login worked; the exit code is 0 only if it did.
        adapter.StopAllSessions();
        return logon == 1 ? 0 : 1;
    }
}
