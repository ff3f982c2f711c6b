/*
 * Static store of the selected left-menu item and a list of main-menu IDs; AddMainMenuItem appends
 * an ID unless it equals the last one, so only consecutive repeats collapse.
 */
using System.Collections.Generic;
using System.Linq;
using COM.Model;

namespace COM.Layout
{
    public static class MenuLinkage
    {
        /// <summary>
        /// 记录左侧菜单的选中项目
        /// </summary>
        private static int curMenuItem = 0;
        public static int CurMenuItem
        {
            get { return curMenuItem; }
            set { curMenuItem = value; }
        }

        private static List<int> menuItems = new List<int>();
        //记录相应插件选中菜单ID（将用于交易菜单返回）
        public static void AddMainMenuItem(int menuId)
        {
            if(menuItems.Count==0 || menuItems.Last()!=menuId)
            {
               menuItems.Add(menuId);
            }
        }
    }
}
