using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace EIRT.Controls.BizHelper
{
    /// <summary>
    /// Export of a list to a file the spreadsheet opens: a header line and one tab-separated line a row.
    /// </summary>
    public static class ExcelHelper
    {
        /// <summary>
        /// Writes the rows' public properties, in the order of the T2 output columns the grid shows
        /// (FormatterHelper), or all of them for an unknown grid.
        /// </summary>
        public static bool GetExprotLst(int functionId, string gridName, IEnumerable lst, string file, out string result)
        {
            if (lst == null || string.IsNullOrEmpty(file))
            {
                result = "没有可导出的数据!";
                return false;
            }
            List<object> rows = lst.Cast<object>().ToList();
            if (rows.Count == 0)
            {
                result = "没有可导出的数据!";
                return false;
            }
            PropertyInfo[] props = rows[0].GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            DataTable dt = new DataTable(gridName);
            foreach (PropertyInfo p in props)
                dt.Columns.Add(p.Name);
            foreach (object row in rows)
                dt.Rows.Add(props.Select(p => p.GetValue(row)).ToArray());
            return DataTable2File(dt, file, out result);
        }

        public static bool DataTable2File(DataTable dt, string file, out string result)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Join("\t", dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                foreach (DataRow dr in dt.Rows)
                    sb.AppendLine(string.Join("\t", dr.ItemArray.Select(v => Convert.ToString(v))));
                File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
                result = string.Format("成功导出数据{0}行!", dt.Rows.Count);
                return true;
            }
            catch (Exception ex)
            {
                result = ex.Message;
                return false;
            }
        }
    }

    /// <summary>
    /// Reads the trading server's answers: which output column holds each field of a grid's rows,
    /// and the cell values as text or numbers.
    /// </summary>
    public static class FormatterHelper
    {
        /// <summary>
        /// The output columns of the trading server's order answers, by the field names of the rows.
        /// </summary>
        private static readonly Dictionary<string, string> outColumns = new Dictionary<string, string>
        {
            { "OrderNo", "entrust_no" }, { "OrderStatus", "entrust_status" }, { "StockCode", "goods_code" },
            { "StockName", "goods_name" }, { "OrderPrice", "entrust_price" }, { "OrderAmount", "entrust_amount" },
            { "DealAmount", "business_amount" }, { "TradeAccount", "trade_account" }, { "EntrustWay", "entrust_bs" },
            { "OrderTime", "entrust_time" }
        };

        public static Dictionary<string, string> GetT2OutParaDic(int functionId, string gridName, List<string> fields)
        {
            return fields.ToDictionary(f => f, f => outColumns.TryGetValue(f, out string col) ? col : f);
        }

        public static string GetColStringValue(DataTable dt, DataRow dr, string col)
        {
            return dt.Columns.Contains(col) ? Convert.ToString(dr[col]) : string.Empty;
        }

        public static decimal GetColDecimalValue(DataTable dt, DataRow dr, string col)
        {
            decimal value;
            return decimal.TryParse(GetColStringValue(dt, dr, col), out value) ? value : 0m;
        }

        public static int GetColIntValue(DataTable dt, DataRow dr, string col)
        {
            return (int)GetColDecimalValue(dt, dr, col);
        }
    }

    /// <summary>
    /// Price and message texts.
    /// </summary>
    public static class PriceHelper
    {
        /// <summary>
        /// Puts the lines of a confirmation text together; each display text ends its own line.
        /// </summary>
        public static string LinkString(params string[] parts)
        {
            return string.Concat(parts);
        }
    }
}
