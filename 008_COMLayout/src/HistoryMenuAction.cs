/*
 * Keeps a browser-style menu history in one static linked list shared by all callers, newest entry
 * at the head, with a cursor node marking the entry in view. Add pushes a new head, first dropping
 * any entries newer than the cursor; Back and Go move the cursor toward older or newer entries.
 * IsBack, IsGo and CurrentHistory read the cursor, so an Add must come first.
 */
using System.Collections.Generic;
using TORREBEX.WPF.Core;
using TORREBEX.WPF.Controls;

namespace COM.Layout
{
    public class HistoryMenuAction
    {
        /// <summary>
        /// Null until the first Add; Add always sets it to the newly inserted head.
        /// </summary>
        private static LinkedListNode<HistoryMenu> HistoryCurrentNode = null;
        private static LinkedList<HistoryMenu> HistoryList = new LinkedList<HistoryMenu>();
        /// <summary>
        /// Zero or less disables the cap in Add. With 10, adding to a full list of 10 removes the
        /// tail first, keeping the count at 10.
        /// </summary>
        private static int MaxList = 10;//最大历史记录数

        public static HistoryMenu CurrentHistory
        {
            get
            {
                return HistoryCurrentNode.Value;
            }
        }

        /// <summary>
        /// 是否返回
        /// </summary>
        public static bool IsBack
        {
            get
            {
                // Next leads toward older entries because Add inserts at the head; Previous is
                // non-null only after Back has moved the cursor off the head.
                if (HistoryCurrentNode.Next != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 是否向前
        /// </summary>
        public static bool IsGo
        {
            get
            {
                if (HistoryCurrentNode.Previous != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 加入历史记录
        /// </summary>
        /// <param name="h"></param>
        public static void Add(HistoryMenu h)
        {
            //当前的菜单是历史菜单，忽略
            LinkedListNode<HistoryMenu> LastNode = HistoryCurrentNode;

            if (LastNode != null)
            {
                // Only the menu at the current position is ignored; after moving back, opening the
                // newest menu again adds it as a new entry.
                if (LastNode.Value.MenuID == h.MenuID)
                {
                    return;
                }
            }
            //删除在当前菜单之前的所有菜单
            if (HistoryCurrentNode != null)
            {
                if (HistoryCurrentNode.Previous != null)
                {
                    // After Back, entries newer than the cursor are discarded, so the new menu
                    // replaces that whole newer branch.
                    DelNode(HistoryCurrentNode);
                }
            }
           
            //如果历史记录超过上限则删除最早的菜单历史
            if (MaxList > 0 && HistoryList.Count + 1 > MaxList)
            {
                HistoryList.RemoveLast();
            }

            //将新的菜单增加到链表头
            HistoryCurrentNode = new LinkedListNode<HistoryMenu>(h);
            HistoryList.AddFirst(HistoryCurrentNode);
        }

        /// <summary>
        /// 返回上一个
        /// </summary>
        public static void Back()
        {
            // Call only when IsBack is true; otherwise Next is null and the cursor becomes null.
            HistoryCurrentNode = HistoryCurrentNode.Next;
            
        }

        public static void Go()
        {
            // Mirror of Back toward the head; check IsGo first.
            HistoryCurrentNode = HistoryCurrentNode.Previous;

            
        }
        /// <summary>
        /// 删除指定历史菜单之前的所有历史菜单
        /// </summary>
        /// <param name="node"></param>
        private static void DelNode(LinkedListNode<HistoryMenu> node)
        {
            // Removes the neighbour before node repeatedly, so everything from the head down to
            // node's predecessor goes, leaving node as the new head.
            while (node.Previous != null)
            {
                HistoryList.Remove(node.Previous);
            }
        }
    }

    public class HistoryMenu
    {
        private string menuName=string.Empty;
        private int menuID;

        public string MenuName
        {
            get { return menuName; }
            set { menuName = value; }
        }

        public int MenuID
        {
            get { return menuID; }
            set { menuID = value; }
        }

        public HistoryMenu()
        {
        }

       
        public HistoryMenu(int w)
        {
            this.menuID = w;
        }

        public HistoryMenu(string t,int w)
        {
            this.menuName = t;
            this.menuID = w;
        }
        
    }
}
