/*
 * Static entry points into the native SDK, all routed through Module1. Creation methods wrap each
 * non-null native pointer in a managed wrapper and return null otherwise. String results are read
 * from native ANSI pointers into managed strings. String arguments are copied into unmanaged ANSI
 * buffers that are freed as soon as the native call returns. Per the doc comments,
 * H5CreateSessionOptions produces the options that H5CreateSession consumes.
 */
using System;
using System.Runtime.InteropServices;

namespace h5sdkCSharp
{
    public class CPH5Interface
    {
        //@brief 获取SDK的版本号
        //@return  SDK的版本号
        public unsafe static string H5GetSdkVersion()
        {
            // The native char pointer is cast to IntPtr and read as a null-terminated ANSI string
            // into a new managed string; a null pointer yields null.
            return Marshal.PtrToStringAnsi((IntPtr)Module1.GetSdkVersion());
        }


        //@brief 创建SESSION的配置类
        //@return    要被初始化配置的SESSION配置类
        public unsafe static CH5SessionOptions H5CreateSessionOptions()
        {
            SessionOptions* cSessionOptions = Module1.CreateSessionOptions();
            if (cSessionOptions != null)
            {
                // The wrapper keeps the raw pointer as is. A failed native create becomes a null
                // return rather than an exception, so callers must check for null.
                return new CH5SessionOptions(cSessionOptions);
            }
            else
            {
                return null;
            }
        }

        //@brief 创建会话句柄
        //@para   sessionOptions        [in]初始化SEISSION支持的SESSION配置类
        //@return    返回会话句柄
        public unsafe static CH5Session H5CreateSession(CH5SessionOptions sessionOptions)
        {
            // Three guards each return null: a null wrapper, a wrapper holding a null pointer, or
            // a failed native create. The caller cannot tell which one failed.
            if (sessionOptions != null)
            {
                SessionOptions* ptSessionOptions = sessionOptions.GetSessionOption();
                if (ptSessionOptions != null)
                {
                    Session* cSession = Module1.CreateSession(ptSessionOptions);
                    if (cSession != null)
                    {
                        return new CH5Session(cSession);
                    }
                    else
                    {
                        return null;
                    }

                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        //@brief 创建速度探测器
        //@return    速度探测器，失败返回null
        public unsafe static CH5Velocimetry H5CreateVelocimetry()
        {
            Velocimetry* cVelocimetry = Module1.CreateVelocimetry();
            if (cVelocimetry != null)
            {
                return new CH5Velocimetry(cVelocimetry);
            }
            else
            {
                return null;
            }
        }

        //@brief 根据错误号返回错误描述字符串
        //@para   errorNo        [in]错误号
        //@return 错误描述字符串
        public unsafe static string H5GetErrorStringByErrorNo(Int32 errorNo)
        {
            // Decoded the same way as H5GetSdkVersion, using the system ANSI code page.
            return Marshal.PtrToStringAnsi((IntPtr)Module1.GetErrorStringByErrorNo(errorNo));
        }

        //@brief 开始创建SESSION调度处理线程
        //@return 0 表示成功 其他表示错误号
        public static Int32 H5StartSetCallback()
        {
            // The native status is passed through unchanged; its doc comment gives 0 as success.
            return Module1.StartSetCallback();
        }

        //@brief 开始本软件包中的所有会话
        //@return > 0 表示成功, 其他表示错误号
        public static Int32 H5StartAllSessions()
        {
            // Its doc comment gives success as greater than 0, which differs from
            // H5StartSetCallback, so each result must be checked against its own rule.
            return Module1.StartAllSessions();
        }

        //@brief 停止本软件包中的所有会话
        //@return > 0 表示成功, 其他表示错误号
        public static Int32 H5StopAllSessions()
        {
            return Module1.StopAllSessions();
        }



        /// <summary>
        /// A null path is ignored without any error. Otherwise the text is copied to an unmanaged
        /// ANSI buffer that is freed right after the call, so the pointer is valid only during the
        /// call.
        /// </summary>
        public unsafe static void H5SetH5DataPath(string path)
        {
            if (null != path)
            {
                // StringToHGlobalAnsi uses the system ANSI code page, so characters outside it may
                // not arrive intact.
                IntPtr ptr = Marshal.StringToHGlobalAnsi(path);
                Module1.SetH5DataPath((sbyte*)ptr.ToPointer());
                Marshal.FreeHGlobal(ptr);
            }
        }

        public unsafe static void H5SetH5LogPath(string path)
        {
            if (null != path)
            {
                IntPtr ptr = Marshal.StringToHGlobalAnsi(path);
                Module1.SetH5LogPath((sbyte*)ptr.ToPointer());
                Marshal.FreeHGlobal(ptr);
            }
        }

        public unsafe static void H5SetSdkParamPath(string path)
        {
            if (null != path)
            {
                IntPtr ptr = Marshal.StringToHGlobalAnsi(path);
                Module1.SetSdkParamPath((sbyte*)ptr.ToPointer());
                Marshal.FreeHGlobal(ptr);
            }
        }

        public static void H5SetInitAutoConnectFlag([MarshalAs(UnmanagedType.U1)] bool autoconnect)
        {
            Module1.SetInitAutoConnectFlag(autoconnect);
        }

        /// <summary>
        /// If ip, username or password is null, -1 is returned and the native function is never
        /// called. Otherwise all three buffers are allocated, passed, then freed.
        /// </summary>
        public unsafe static Int32 H5SetProxyOptions(Int32 type, string ip, UInt16 port, string username, string password)
        {
            if (null != ip && null != username && null != password)
            {
                IntPtr ptrip = Marshal.StringToHGlobalAnsi(ip);
                sbyte* pip = (sbyte*)ptrip.ToPointer();
                IntPtr ptrUser = Marshal.StringToHGlobalAnsi(username);
                sbyte* puser = (sbyte*)ptrUser.ToPointer();
                IntPtr ptrPass = Marshal.StringToHGlobalAnsi(password);
                sbyte* ppass = (sbyte*)ptrPass.ToPointer();
                // The result is saved before the buffers are freed, so every buffer outlives the
                // native call.
                int result = Module1.SetProxyOptions(type, pip, port, puser, ppass);
                Marshal.FreeHGlobal(ptrip);
                Marshal.FreeHGlobal(ptrUser);
                Marshal.FreeHGlobal(ptrPass);
                return result;
            }
            else
            {
                // -1 marks rejected arguments on the managed side.
                return -1;
            }
        }
    }
}
