/*
 * Builds the adapter. It rejects an empty app key or secret, passes non-empty data and log paths
 * to the native layer before the adapter is created, and records the message auto-release choice.
 * ErrorCode is the coarse code that sessions pass to their listeners.
 */
namespace Alnonex.H5.SDK
{
    using h5sdkCSharp;
    using System;

    public static class H5SDK
    {
        public static bool AutoRelease { get; private set; }

        public static IH5SdkAdapter CreateH5SdkAdapter(string appKey, string appSecret, string dataPath = null, string logPath = null, bool autoReleaseMsg = true)
        {
            if (string.IsNullOrEmpty(appKey) || string.IsNullOrEmpty(appSecret))
            {
                throw new ArgumentNullException("appKey and appSecret can't be null or empty.");
            }

            if (!string.IsNullOrEmpty(dataPath))
            {
                CPH5Interface.H5SetH5DataPath(dataPath);
            }

            if (!string.IsNullOrEmpty(logPath))
            {
                CPH5Interface.H5SetH5LogPath(logPath);
            }

            // Static, so the latest call decides release for every session, including sessions
            // already created.
            AutoRelease = autoReleaseMsg;
            return new H5SdkAdapter(appKey, appSecret);
        }

        public enum ErrorCode
        {
            Successed = 0,
            Disconnected = 1,
            Unauthorized = 2,
            Timeout = 3,
            Unkown = 4
        }
    }
}
