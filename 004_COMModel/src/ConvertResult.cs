/*
 * Turns a DataTable of notice rows into a list of NewsList objects, one per row, copying eight
 * named columns into matching properties. Each column is looked up by name, so a result set that
 * lacks a column still converts and gives that field a default value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace COM.Model
{
    public class ConvertResult
    {
        /// <summary>
        /// 将datatable转换成公告信息的list
        /// </summary>
        /// <param name="dt">返回结果集</param>
        /// <returns></returns>
        public static List<NewsList> ToNoticeInfoList(DataTable dt)
        {
            // The list is returned even when dt is null or has no rows, so callers get an empty
            // list rather than null.
            List<NewsList> infos = new List<NewsList>();
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    NewsList info = new NewsList();

                    // Without an id column every Id is -1, and a missing string column gives
                    // string.Empty; if the id column exists but a cell holds DBNull,
                    // Convert.ToInt64 throws.
                    info.Id = !dt.Columns.Contains("id") ? -1 : Convert.ToInt64(dr["id"]);
                    info.MarketId = !dt.Columns.Contains("market_id") ? string.Empty : dr["market_id"].ToString();
                    info.MarketName = !dt.Columns.Contains("market_name") ? string.Empty : dr["market_name"].ToString();
                    info.NoticeCode = !dt.Columns.Contains("notice_code") ? string.Empty : dr["notice_code"].ToString();
                    info.NoticeStatus = !dt.Columns.Contains("notice_status") ? string.Empty : dr["notice_status"].ToString();
                    info.NoticeTitle = !dt.Columns.Contains("notice_title") ? string.Empty : dr["notice_title"].ToString();
                    info.NoticeType = !dt.Columns.Contains("notice_type") ? string.Empty : dr["notice_type"].ToString();
                    info.GmtModify = !dt.Columns.Contains("gmt_modify") ? string.Empty : dr["gmt_modify"].ToString();

                    infos.Add(info);
                }
            }

            return infos;
        }
    }
}
