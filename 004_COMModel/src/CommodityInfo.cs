/*
 * Two property bags: a paging request whose page number and size are kept as strings, and a
 * variety record with a numeric id and string fields for market, variety, origin, specification
 * and hq code and name.
 */
using System;
using TORREBEX.WPF.Core;

namespace COM.Model
{
    public class FuncNo_302581_VarietyInfo_Param
    {
        public String currentPage { get; set; }
        public String pageSize { get; set; }
    }

    public class FuncNo_302581_VarietyInfo
    {
        public long id { get; set; }
        public String market_id { get; set; }
        public String market_name { get; set; }
        public String variety_code { get; set; }
        public String variety_name { get; set; }
        public String orgin { get; set; }
        public String specification { get; set; }
        public String hq_code { get; set; }
        public String hq_name { get; set; }
    }
}
