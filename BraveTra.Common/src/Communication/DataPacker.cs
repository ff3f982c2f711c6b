/*
 * Defines the framed messages exchanged between the scheduler and the task host: function numbers,
 * status kinds and one packer class per message. Each subclass fills the shared Body dictionary in
 * its constructor, and ToBytes serialises that dictionary to UTF-8 JSON behind an 8-byte header,
 * which HSSocket's receive loop reads back. On the receiving side Unpack turns a body into a
 * string-keyed dictionary, so values come back as Json.NET's own types rather than the originals,
 * for instance integers as long.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Text;

namespace BraveTra.Common.Communication
{
    /// <summary>
    /// 调度器与TaskHost之间的包功能号
    /// </summary>
    public enum PackFunc
    {
        身份标识 = 1,
        应答 = 2,
        任务状态上报 = 3,
        日志上报 = 4,
        退出进程 = 5,
        退出进程应答 = 6,
        停止任务 = 7,
        调度器退出 = 8
    }

    /// <summary>
    /// 任务状态上报的状态类型
    /// </summary>
    public enum ReportStatuType
    {
        连接调度器失败,
        任务启动完成,
        任务开始执行,
        任务执行进度,
        任务执行完成,
        任务执行成功,
        任务执行失败,
        任务报告异常,
        任务停止开始
    }

    /// <summary>
    /// 调度器与TaskHost之间的包。一帧：int32 包体长度、int32 功能号（均为小端），
    /// 包体为UTF-8的JSON对象。收到的一帧交给 SocketReceiveArgs.Data = {长度, 功能号, 包体}。
    /// </summary>
    public abstract class DataPacker
    {
        /// <summary>
        /// Two int32 fields, body length then function number, so a whole frame is 8 plus the
        /// body's byte count.
        /// </summary>
        public const int HeaderLength = 8;

        protected int FuncId { get; set; }

        protected Dictionary<string, object> Body { get; } = new Dictionary<string, object>();

        protected DataPacker(int funcId)
        {
            FuncId = funcId;
        }

        public byte[] ToBytes()
        {
            byte[] body = Encoding.UTF8.GetBytes(JsonConvertHelper.ObjectToJson(Body));
            byte[] frame = new byte[HeaderLength + body.Length];
            // Example: a 20-byte body with function 3 gives header bytes 14 00 00 00 03 00 00 00,
            // followed by the 20 body bytes from offset 8.
            BinaryPrimitives.WriteInt32LittleEndian(frame, body.Length);
            BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(4), FuncId);
            body.CopyTo(frame, HeaderLength);
            return frame;
        }

        /// <summary>
        /// 包体解成键值
        /// </summary>
        public static Dictionary<string, object> Unpack(byte[] body)
        {
            // Takes the body only, without the header; integers arrive as long and the report
            // status as a string, so readers cast accordingly.
            return JsonConvertHelper.JsonToObject<Dictionary<string, object>>(Encoding.UTF8.GetString(body));
        }

        /// <summary>
        /// 异常信息（类型、消息、堆栈、内部异常）
        /// </summary>
        public static string CreateExceptionInfo(Exception ex)
        {
            // A null exception yields an empty string instead of throwing.
            return ex == null ? "" : ex.ToString();
        }
    }

    /// <summary>
    /// 身份标识包
    /// </summary>
    public class ConnectDataPacker : DataPacker
    {
        public ConnectDataPacker(string taskID) : base((int)PackFunc.身份标识)
        {
            Body["任务ID"] = taskID;
        }
    }

    /// <summary>
    /// 应答包，应答状态0为成功
    /// </summary>
    public class ReplyDataPacker : DataPacker
    {
        public ReplyDataPacker(int replyStatus, string replyInfo) : base((int)PackFunc.应答)
        {
            Body["应答状态"] = replyStatus;
            Body["应答信息"] = replyInfo;
        }

        public static Dictionary<string, object> UnpackerToReply(byte[] body)
        {
            return Unpack(body);
        }
    }

    /// <summary>
    /// 任务日志包（LogEntity的JSON）
    /// </summary>
    public class LogDataPacker : DataPacker
    {
        public LogDataPacker(string logJson) : base((int)PackFunc.日志上报)
        {
            Body["日志"] = logJson;
        }
    }

    /// <summary>
    /// 任务命令包：退出进程、退出进程应答、停止任务、调度器退出
    /// </summary>
    public class TaskDataPacker : DataPacker
    {
        /// <summary>
        /// The caller picks funcId, so this one class carries several commands; the constructor
        /// accepts any value.
        /// </summary>
        public TaskDataPacker(int funcId, string taskID, string taskOperator, bool isAutoStart) : base(funcId)
        {
            Body["任务ID"] = taskID;
            Body["操作员"] = taskOperator;
            Body["自动启动"] = isAutoStart;
        }

        public static Dictionary<string, object> UnpackerToTask(byte[] body)
        {
            return Unpack(body);
        }
    }

    /// <summary>
    /// 任务状态上报包
    /// </summary>
    public class ReportStatuDataPacker : DataPacker
    {
        public ReportStatuDataPacker(int funcId, DateTime reportTime, string sourceID, ReportStatuType reportStatuType, string reportInfo, string description, string logJson, bool isAutoStart) : base(funcId)
        {
            Body["报告时间"] = reportTime;
            Body["任务ID"] = sourceID;
            // Sent as the enum name, e.g. 任务执行成功 travels as the text "任务执行成功", so reordering the
            // enum does not change what the receiver reads.
            Body["报告状态"] = reportStatuType.ToString();
            Body["报告信息"] = reportInfo;
            Body["异常信息"] = description;
            Body["日志"] = logJson;
            Body["自动启动"] = isAutoStart;
        }
    }
}
