using System;
using System.Reflection;

namespace COM.Model
{
    /// <summary>
    /// One grid column's layout. Index is the column's original position and DisplayIndex its shown
    /// position; they are separate fields so a reordered column keeps both values.
    /// </summary>
    public class ColumnInfo
    {
        /// <summary>
        /// 显示列标题内容名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 显示列的索引值
        /// </summary>
        public int DisplayIndex { get; set; }

        /// <summary>
        /// 原始列的索引值
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 列的宽度
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// 列数据Path路径
        /// </summary>
        public string DataPath { get; set; }

        /// <summary>
        /// 列数据属性名称
        /// </summary>
        public PropertyInfo Property { get; set; }

        /// <summary>
        /// 是否需要进行数据转换
        /// </summary>
        public string Cvt { get; set; }

        /// <summary>
        /// 是否使用类别串格式化
        /// </summary>
        public bool UseFormat { get; set; }

        public string CvtPara { get; set; }

        /// <summary>
        /// 类别串格式化字符
        /// </summary>
        public string StrFormat { get; set; }
    }
}
