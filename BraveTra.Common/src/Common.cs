/*
 * Shared helpers for the task host: console output, URL decoding of the scheduler's arguments, the
 * path of a task DLL under the host's Lib folder, and JSON conversion through Newtonsoft.Json.
 * TaskGroup and TaskConfig are read from JSON only through JsonConvertHelper.JsonToObject, so
 * their property names must match the JSON keys (Json.NET matches names case-insensitively by
 * default).
 */
using System;
using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace BraveTra.Common
{
    /// <summary>
    /// 控制台输出
    /// </summary>
    public class ConsoleWrite
    {
        /// <summary>
        /// One shared instance, created when the type is initialised; Log's writer thread prints
        /// every entry through it.
        /// </summary>
        public static ConsoleWrite Instance { get; } = new ConsoleWrite();

        public void WriteLine(string msg)
        {
            Console.WriteLine(msg);
        }
    }

    public static class Utility
    {
        /// <summary>
        /// 调度器传来的参数都经过URL编码
        /// </summary>
        public static string UrlDecode(string value)
        {
            // Decodes percent escapes and turns '+' into a space, e.g. "a%2Bb+c" becomes "a+b c".
            return WebUtility.UrlDecode(value);
        }
    }

    public static class ConfigConst
    {
        /// <summary>
        /// 任务DLL所在目录（宿主目录下）
        /// </summary>
        public const string TaskDllFolder = "Lib";

        /// <summary>
        /// 任务DLL的绝对路径：宿主目录\Lib\任务DLL名
        /// </summary>
        public static string GetTaskDll(string taskDllName)
        {
            // Example: base directory D:\Host\ and "Job.dll" give D:\Host\Lib\Job.dll; if
            // taskDllName is itself an absolute path, Path.Combine returns it unchanged and the
            // Lib folder is dropped.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TaskDllFolder, taskDllName);
        }
    }

    public static class JsonConvertHelper
    {
        public static string ObjectToJson<T>(T obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T JsonToObject<T>(string json)
        {
            // Malformed JSON makes Json.NET throw, and the exception reaches the caller uncaught.
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    /// <summary>
    /// 任务组
    /// </summary>
    public class TaskGroup
    {
        public int GroupOrder { get; set; }

        public string GroupName { get; set; }

        public static TaskGroup JsonToObject(string json)
        {
            return JsonConvertHelper.JsonToObject<TaskGroup>(json);
        }
    }

    /// <summary>
    /// 任务配置
    /// </summary>
    public class TaskConfig
    {
        public int Order { get; set; }

        public string TaskName { get; set; }

        public string TaskDllName { get; set; }

        public string TaskClassName { get; set; }

        public string TaskConfigContent { get; set; }

        public static TaskConfig JsonToObject(string json)
        {
            return JsonConvertHelper.JsonToObject<TaskConfig>(json);
        }
    }
}
