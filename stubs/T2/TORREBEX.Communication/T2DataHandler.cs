// Stand-in for the TORREBEX.Communication surface of the trading-server (T2) SDK client: request/answer by
// function id as DataTables over the process's one T2.T2Connection (shared with Alnonex.Framework.Communication).
//
// Request body:  {"system_no":N,"fields":{"name":value,...}}
// Answer body:   {"error_no":0,"error_info":"","columns":["a",...],"types":["number"|"text",...],"rows":[[v,...],...]};
//                error_no other than 0 is the server's error and is thrown as T2Exception. A "number" column is
//                decimal, any other (and every column when "types" is missing) text, with rows or without.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.Json;
using System.Threading.Tasks;
using T2;

namespace TORREBEX.Communication
{
    public interface IT2ESBMessage
    {
        int FunctionId { get; }

        int SystemNo { get; set; }
    }

    public delegate void OnReceivedDataTableDelegate(IT2ESBMessage esbmsg, DataTable dataTable);

    public class T2Exception : Exception
    {
        public T2Exception(int errorNo, string errorInfo) : base(errorInfo)
        {
            ErrorNo = errorNo;
        }

        public int ErrorNo { get; private set; }

        public override string ToString()
        {
            return "T2Exception[" + ErrorNo + "]: " + Message;
        }
    }

    public interface IT2DataHandler
    {
        bool Connected { get; }

        /// <summary>Connects to the server the ini names; throws when it cannot.</summary>
        void InitT2Connect(string configFile, int timeout);

        IT2ESBMessage GetT2Esbmsg(int functionId);

        /// <summary>Sends the request and returns the answer; the server's error is thrown as T2Exception.</summary>
        DataTable GetDataTable(IT2ESBMessage esbMsg, IList<string> names, IList<object> values);

        /// <summary>Sends the request on the thread pool and hands the answer (null on an error) to the callback.</summary>
        void AsyncGetDataTable(IT2ESBMessage esbMsg, IList<string> names, IList<object> values, OnReceivedDataTableDelegate callback);

        void ReleaseT2Esbmsg(IT2ESBMessage esbMsg);
    }

    public class T2DataHandler : IT2DataHandler
    {
        private readonly T2Connection connection;

        public T2DataHandler() : this(T2Connection.Default)
        {
        }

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
            connection.Open(configFile, timeout);
        }

        public IT2ESBMessage GetT2Esbmsg(int functionId)
        {
            return new T2ESBMessage(functionId);
        }

        public DataTable GetDataTable(IT2ESBMessage esbMsg, IList<string> names, IList<object> values)
        {
            Dictionary<string, object> fields = new Dictionary<string, object>();
            for (int i = 0; i < names.Count; i++)
            {
                fields[names[i]] = values[i];
            }
            string request = JsonSerializer.Serialize(new Dictionary<string, object> { ["system_no"] = esbMsg.SystemNo, ["fields"] = fields });
            using (JsonDocument answer = JsonDocument.Parse(connection.Request(esbMsg.FunctionId, request)))
            {
                JsonElement root = answer.RootElement;
                int errorNo = root.TryGetProperty("error_no", out JsonElement no) ? no.GetInt32() : 0;
                if (errorNo != 0)
                {
                    throw new T2Exception(errorNo, root.TryGetProperty("error_info", out JsonElement info) ? info.GetString() : "");
                }
                return ToDataTable(root);
            }
        }

        public void AsyncGetDataTable(IT2ESBMessage esbMsg, IList<string> names, IList<object> values, OnReceivedDataTableDelegate callback)
        {
            Task.Run(() =>
            {
                DataTable table = null;
                try
                {
                    table = GetDataTable(esbMsg, names, values);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
                callback?.Invoke(esbMsg, table);
            });
        }

        public void ReleaseT2Esbmsg(IT2ESBMessage esbMsg)
        {
        }

        /// <summary>Columns and rows of an answer or a packed message; a column is decimal when its type is "number", else text.</summary>
        internal static DataTable ToDataTable(JsonElement root)
        {
            DataTable table = new DataTable();
            if (!root.TryGetProperty("columns", out JsonElement columns))
            {
                return table;
            }
            JsonElement rows = root.GetProperty("rows");
            bool typed = root.TryGetProperty("types", out JsonElement types);
            int index = 0;
            foreach (JsonElement column in columns.EnumerateArray())
            {
                Type type = typed && types[index].GetString() == "number" ? typeof(decimal) : typeof(string);
                table.Columns.Add(column.GetString(), type);
                index++;
            }
            foreach (JsonElement row in rows.EnumerateArray())
            {
                DataRow dataRow = table.NewRow();
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    JsonElement value = row[i];
                    dataRow[i] = value.ValueKind == JsonValueKind.Null ? DBNull.Value
                        : table.Columns[i].DataType == typeof(string) ? (object)(value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText())
                        : value.GetDecimal();
                }
                table.Rows.Add(dataRow);
            }
            return table;
        }

        private class T2ESBMessage : IT2ESBMessage
        {
            public T2ESBMessage(int functionId)
            {
                FunctionId = functionId;
            }

            public int FunctionId { get; private set; }

            public int SystemNo { get; set; }
        }
    }
}
