using System;

namespace COM.Model
{
    /// <summary>
    /// Flat menu row; the tree is built from ParentId. IndexURL's meaning differs by function kind.
    /// </summary>
    public class MainMenu
    {
        /// <summary>
        /// 菜单id
        /// </summary>
        public int MenuId { get; set; }
        /// <summary>
        /// 分组类型
        /// </summary>
        public int GroupType { get; set; }
        /// <summary>
        /// 父id
        /// </summary>
        public int ParentId { get; set; }
        /// <summary>
        /// 分组代码
        /// </summary>
        public string GroupCode { get; set; }
        /// <summary>
        /// 菜单名称
        /// </summary>
        public string GroupName { get; set; }
        /// <summary>
        /// 功能对应的页
        /// </summary>
        /// <remarks>具体定义不一样（如：xaml\Action）</remarks>
        public string IndexURL { get; set; }

    }
}
