/*
 * Holds one service endpoint: its address, port and service name, plus the text and icon produced
 * for a measurement of it. Every property is stored through the ViewModelBase GetValue/SetValue
 * helpers, keyed by the property expression, rather than in fields declared here.
 */
using TORREBEX.WPF.Core;

namespace COM.Model
{
    public class H5Endpoint : ViewModelBase
    {
        /// <summary>
        /// IP地址
        /// </summary>
        public string IP 
        {
            get { return GetValue(() => IP); }
            set { SetValue(() => IP, value); }
        }

        /// <summary>
        /// 端口号
        /// </summary>
        public ushort Port
        {
            // Port is a ushort, so it ranges from 0 to 65535; a negative or larger int cannot be
            // assigned without an explicit cast.
            get { return GetValue(() => Port); }
            set { SetValue(() => Port, value); }
        }

        /// <summary>
        /// 服务唯一标识符
        /// </summary>
        public string ServiceName
        {
            get { return GetValue(() => ServiceName); }
            set { SetValue(() => ServiceName, value); }
        }

        /// <summary>
        /// 测速结果
        /// </summary>
        public string MeasureResult
        {
            // MeasureResult, PointStr and Icon are free strings; nothing in this class checks or
            // formats what callers put in them.
            get { return GetValue(() => MeasureResult); }
            set { SetValue(() => MeasureResult, value); }
        }

        /// <summary>
        /// 点评结果
        /// </summary>
        public string PointStr 
        {
            get { return GetValue(() => PointStr); }
            set { SetValue(() => PointStr, value); }
        }

        /// <summary>
        /// 信号图片
        /// </summary>
        public string Icon 
        {
            get { return GetValue(() => Icon); }
            set { SetValue(() => Icon, value); }
        }

    }
}
