using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using COM.Model.TradeModel;
using COM.XmlOperate;
using DB.Tools;

namespace DB.Database.DBEntity
{
    /// <summary>
    /// What the client keeps of an account's trade page between pages.
    /// </summary>
    public class AccountPageData
    {
        public int TradeAssignNo { get; set; }
    }

    /// <summary>
    /// Page data by account key, made on first use.
    /// </summary>
    public static class CacheData
    {
        private static readonly Dictionary<string, AccountPageData> pages = new Dictionary<string, AccountPageData>();

        public static AccountPageData GetCurrentAccountPageData(string key)
        {
            AccountPageData data;
            if (!pages.TryGetValue(key, out data))
                pages[key] = data = new AccountPageData();
            return data;
        }
    }
}

namespace DB.Tools
{
    /// <summary>
    /// Export data sets; Pre holds the pre-orders to export and the file they go to.
    /// </summary>
    public class MyData
    {
        public static MyData Instance { get; } = new MyData();

        public ExportTable Pre { get; } = new ExportTable();
    }

    public class ExportTable : DataTable
    {
        public string FileName { get; set; }
    }

    /// <summary>
    /// Writes an export data set to its file, a header line and one tab-separated line a row.
    /// </summary>
    public class Excel2DB
    {
        public static Excel2DB Instance { get; } = new Excel2DB();

        public bool ExportPre(out string result)
        {
            ExportTable pre = MyData.Instance.Pre;
            if (string.IsNullOrEmpty(pre.FileName))
            {
                result = "没有选择导出文件!";
                return false;
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Join("\t", pre.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            foreach (DataRow dr in pre.Rows)
                sb.AppendLine(string.Join("\t", dr.ItemArray));
            File.WriteAllText(pre.FileName, sb.ToString(), Encoding.UTF8);
            result = string.Format("成功导出数据{0}行!", pre.Rows.Count);
            return true;
        }
    }
}

namespace DB.DAL
{
    /// <summary>
    /// Fills the export data sets from the client's stores.
    /// </summary>
    public class LogisDG
    {
        public static LogisDG Instance { get; } = new LogisDG();

        /// <summary>
        /// The saved pre-buy orders ("pre") into MyData.Instance.Pre.
        /// </summary>
        public void LoadPreData()
        {
            ExportTable pre = MyData.Instance.Pre;
            pre.Columns.Clear();
            foreach (string col in new[] { "证券代码", "证券名称", "股东代码", "价格", "数量", "已提交", "结果" })
                pre.Columns.Add(col);
            foreach (HangPreBuyModel m in SpotSaleXmlHelper.GetPreLst("pre"))
                pre.Rows.Add(m.StockCode, m.StockName, m.TradeAccount, m.highPrice, m.UsableQty, m.SubmitFlag, m.Log);
        }
    }
}
