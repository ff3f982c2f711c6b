/*
 * Collects host network and operating-system details into a cached RuntimeEvent and ClientEvent,
 * and the two public getters hand back those same instances on every call. GetNetInfo resolves the
 * machine's first IPv4 address, then finds the adapter that owns it to take that adapter's MAC
 * address and name. GetSysInfo maps the OS version to a label and copies the device id across.
 * Both load lazily: a getter refreshes only when its key field is empty or force is true.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System;

namespace TORREBEX.BehaviorStat
{
    internal class DevInfo
    {
        private RuntimeEvent _runtime;
        private ClientEvent _client;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DevInfo()
        {
            _runtime = new RuntimeEvent();
            _client = new ClientEvent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetNetInfo()
        {
            var properties = IPGlobalProperties.GetIPGlobalProperties();
            _runtime.SourceDomain = properties.DomainName;
            _runtime.Location = properties.HostName;

            var interfaces = NetworkInterface.GetAllNetworkInterfaces();

            // First throws InvalidOperationException when the host resolves no IPv4 address, so
            // the whole lookup fails on IPv6-only hosts.
            _runtime.IpAddr = Dns.GetHostEntry(Dns.GetHostName()).AddressList
                .First(ip => ip.AddressFamily == AddressFamily.InterNetwork).ToString();
            foreach (var netInterface in interfaces)
            {
                foreach (var ipInfo in netInterface.GetIPProperties().UnicastAddresses)
                {
                    if (ipInfo.Address.ToString() != _runtime.IpAddr)
                        continue;
                    // MAC bytes become lowercase two-digit hex joined by dashes; for example,
                    // bytes 0x0A and 0xFF give "0a-ff".
                    _runtime.DeviceId =
                        string.Join("-", netInterface.GetPhysicalAddress().GetAddressBytes()
                            .Select(b => Convert.ToString(b, 16).PadLeft(2, '0')));
                    _runtime.NetOpr = netInterface.Name;
                    // Only leaves the inner address loop, so later adapters are still scanned and
                    // the copy below runs once per adapter.
                    break;
                }

                _client.DeviceId = _runtime.DeviceId;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetSysInfo()
        {
            var osVersion = Environment.OSVersion.Version;
            string osName = null;
            if (osVersion.Major == 4)
            {
                osName = "Win9x";
            }
            else if (osVersion.Major == 5)
            {
                switch (osVersion.Minor)
                {
                    case 0:
                        osName = "Windows2000";
                        break;
                    case 1:
                        osName = "WindowsXp";
                        break;
                    case 2:
                        osName = "Windows2003";
                        break;
                    default:
                        osName = "未知5.x";
                        break;
                }
            }
            else if (osVersion.Major == 6)
            {
                // Any 6.x minor other than 0 or 1 is labelled Windows8, and majors other than 4, 5
                // and 6 leave osName null.
                osName = osVersion.Minor == 0 ? "WindowsVista" : osVersion.Minor == 1 ? "Windows7" : "Windows8";
            }

            _client.DeviceId = _runtime.DeviceId;
            _client.Version = Environment.OSVersion.Version.ToString();
            _client.OperSystem = Environment.OSVersion.ToString();
            _client.Brand = "TORREBEX";
            _client.Channel = Environment.OSVersion.Platform.ToString();
            _client.DeviceType = osName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RuntimeEvent GetAppRuntime(bool force = false)
        {
            if (string.IsNullOrEmpty(_runtime.IpAddr) || force)
            {
                GetNetInfo();
            }

            return _runtime;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClientEvent GetAppClient(bool force = false)
        {
            // Net info is loaded first so GetSysInfo has a device id to copy; force does not
            // refresh it here.
            if (string.IsNullOrEmpty(_runtime.DeviceId))
            {
                GetNetInfo();
            }

            if (string.IsNullOrEmpty(_client.Brand) || force)
            {
                GetSysInfo();
            }

            return _client;
        }
    }
}
