/*
 * Holds layout and navigation state in one shared instance reached through CurLayout. Named
 * layouts are loaded from UcfContext.PluginOper and saved or opened by name after a HsMessageBox
 * prompt. CurPluginId and CurPanelId track the visible plugin and panel and raise events only on
 * change. AddFallbackItem records navigation steps in fallbacks, and DeleteFallbackItem walks them
 * backwards by setting both properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TORREBEX.WPF.Core;
using TORREBEX.WPF.Controls;
using System.Windows;
using COM.Model;

namespace COM.Layout
{
    public class LayoutOperation
    {
        public bool IsFallBackFlag = false;  //初始化用于低层navigation剪切堆栈中数据

         private ObservableCollection<LayoutInfo> layouts = new ObservableCollection<LayoutInfo>();//布局集合

        //历史记录集合
        public ObservableCollection<FallBack> fallbacks  = new ObservableCollection<FallBack>();

        #region 各插件各图型子界面
             /// <summary>
             /// Starts at -1, matching PANELTYPE.None, so no panel is current until first set.
             /// </summary>
             private int curPanelId = -1;//当前区域

             private PANELTYPE  lastKineTimeChrtId=PANELTYPE.None; //用于记录上一次点击的K线和分时图界面
             public PANELTYPE LastKineTimeChrtId
             {
                get { return lastKineTimeChrtId; }
             }
            //事件委托（此为局部变化）
            public delegate void CurPanelIdChanged();
            //声明事件
            public event CurPanelIdChanged curPanelIdChanged;
            /// <summary>
            /// 当前区域
            /// </summary>
            public int CurPanelId
            {
                get { return this.curPanelId; }

                set
                {
                    if (this.curPanelId != value)
                    {
                        this.curPanelId = value;
                        // Only TimeChart (1) and KLine (2) update LastKineTimeChrtId, so it keeps
                        // the last chart shown while other panels such as FTen are current.
                        if (value == Convert.ToInt32(PANELTYPE.TimeChart) || value == Convert.ToInt32(PANELTYPE.KLine))
                        {
                            this.lastKineTimeChrtId = (PANELTYPE)value;
                        }

                        // The field is assigned before the event fires, so handlers reading
                        // CurPanelId see the new value; assigning an equal value raises nothing.
                        if (this.curPanelIdChanged != null)
                        {
                            this.curPanelIdChanged();
                        }
                    }
                }
            }
        #endregion 各插件各图型子界面
 
        #region 下载插件切换局部布局（代替快捷菜单：与十档相关）
            private int curPluginId;//当前插件ID
            //事件委托（此为局部变化）
            public delegate void CurPluginIdChanged();
            //声明事件
            public event CurPluginIdChanged curPluginIdChanged;
            /// <summary>
            /// 当前插件ID
            /// </summary>
            public int CurPluginId
            {
                get { return this.curPluginId; }
                set
                {
                    if (this.curPluginId != value)
                    {
                        this.curPluginId = value;
                        // Same pattern as CurPanelId: fires only on a real change.
                        if (this.curPluginIdChanged != null)
                        {
                            this.curPluginIdChanged();
                        }
                    }
                }
            }
        #endregion

        #region 交易右侧面板打开、关闭、最大化等状态
            public TrendState IsTrendOpen
            {
                get { return this.isTrendOpen; }
                set
                {
                    this.isTrendOpen = value;
                }
            }
        #endregion
            private TrendState isTrendOpen = TrendState.TrendClose;//右侧交易窗口是否开启
        public enum TrendState
        {
            TrendOpen,//展开
            TrendClose,//折叠
            TrendMax,  //最大化
            TrendMin   //最小化
        }
            /// <summary>
            /// Members count from TimeChart = 1, so KLine = 2, FTen = 3, FOne = 4, SepratePrice =
            /// 5; these integers are what CurPanelId and FallBack.PanelId hold.
            /// </summary>
            public enum PANELTYPE { TimeChart = 1, KLine, FTen, FOne,
                SepratePrice, None = -1 }
            public LayoutOperation()
            {
                this.GetLayouts();
            }

            /// <summary>
            /// 获取布局集合
            /// </summary>
            public void GetLayouts()
            {
                try
                {
                    List<LayoutInfo> layoutInfos = UcfContext.PluginOper.GetLayoutInfos();

                    this.layouts.Clear();

                    foreach (LayoutInfo layoutInfo in layoutInfos)
                    {
                        this.layouts.Add(layoutInfo);
                    }
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString(), "加载布局信息集合时出错");
                }
            }

            /// <summary>
            /// 保存布局
            /// </summary>
            public void SaveCurrentLayout(string name)
            {
                // An empty name saves nothing and shows no prompt.
                if (name.Equals(string.Empty)) { return; }

                // A duplicate name asks before overwriting; answering Yes falls through to save
                // under the same name.
                if (this.layouts.Any(s => s.Name == name))                //名称已存在
                {
                    if (HsMessageBox.Show(Application.Current.MainWindow, "名称已存在，是否覆盖？", EirtConfig.MsgInfo, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.Yes) == MessageBoxResult.No)
                    {
                        return;
                    }
                }
                try
                {
                    UcfContext.PluginOper.SaveLayouts(name);
                    this.GetLayouts();
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString(), null);
                }
            }

            /// <summary>
            /// 载入布局
            /// </summary>
            public void LoadLayout(string name, bool prompt)
            {
                try
                {
                    // First throws when no layout has this name; the catch logs it, so an unknown
                    // name opens nothing.
                    LayoutInfo layoutInfo = layouts.Where(s => s.Name == name).First();

                    if (layoutInfo != null)
                    {
                        if (prompt && HsMessageBox.Show(Application.Current.MainWindow, "是否载入布局\"" + layoutInfo.Name + "\"？", EirtConfig.MsgInfo, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.Yes) == MessageBoxResult.No)
                        {
                            return;
                        }
                        // The factory passed in returns null for every plugin ID.
                        UcfContext.PluginOper.OpenLayouts(name, new Func<string, object[]>(pluginID => null));
                    }
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString(), null);
                }
            }

        //记录历史到集合
        public void AddFallbackItem(int pluginID,int panelID)
        { 
           // Records a navigation step. A plugin change is always recorded; within plugin 1003
           // only moves between the charts and FTen are, while KLine/TimeChart switches rewrite
           // the last entry's panel. Other same-plugin steps are dropped.
           FallBack fbitem=new FallBack();
           fbitem.PluginId=pluginID;
           fbitem.PanelId=panelID;
           if(fallbacks.Count==0)
           {
               fallbacks.Add(fbitem);
               return;
           }

           // Plugin 1000 is the exception: it restarts the history with this single entry.
           if (fallbacks.Last().PluginId != pluginID)//插件ID不同
           {
               if (pluginID == 1000)//重置历史记录
               {
                   fallbacks.Clear();
                   fallbacks.Add(fbitem);
                   return;
               }
               else
               {
                   // Capped at 9: when full, index 1 is removed, not index 0, so the first entry
                   // stays as the base DeleteFallbackItem stops at.
                   if (fallbacks.Count < 9)
                   {
                       fallbacks.Add(fbitem);
                   }
                   else
                   {
                       fallbacks.RemoveAt(1);
                       fallbacks.Add(fbitem);
                   }
                   return;
               }
           }

           #region 要增加记忆功能
               // Example: last (1003, KLine 2) and new (1003, TimeChart 1) rewrites the last
               // PanelId to 1 and adds nothing; new (1003, FTen 3) appends a second 1003 entry.
               if (fallbacks.Last().PluginId == 1003 && fallbacks.Last().PanelId != panelID)//插件ID相同，但panel不同
               {
                   if (fallbacks.Last().PanelId == Convert.ToInt32(LayoutOperation.PANELTYPE.KLine) ||
                       fallbacks.Last().PanelId == Convert.ToInt32(LayoutOperation.PANELTYPE.TimeChart))
                   {
                       if(panelID == Convert.ToInt32(LayoutOperation.PANELTYPE.KLine)||panelID==Convert.ToInt32(LayoutOperation.PANELTYPE.TimeChart))
                       {
                           fallbacks.Last().PanelId=panelID;
                           return;
                       }
                       if (panelID == Convert.ToInt32(LayoutOperation.PANELTYPE.FTen))
                       {
                           if (fallbacks.Count < 9)
                           {
                               fallbacks.Add(fbitem);//FTen
                           }
                           else
                           {
                               fallbacks.RemoveAt(1);
                               fallbacks.Add(fbitem);
                           }
                           return;
                       }
                   }
                   else
                   {
                       // From FTen only a move to KLine or TimeChart is recorded; other panels add
                       // nothing.
                       if( fallbacks.Last().PanelId == Convert.ToInt32(LayoutOperation.PANELTYPE.FTen))//当前界面是十档报盘
                       {
                           if (panelID == Convert.ToInt32(LayoutOperation.PANELTYPE.KLine) || panelID == Convert.ToInt32(LayoutOperation.PANELTYPE.TimeChart))
                           {
                               if (fallbacks.Count < 9)
                               {
                                   fallbacks.Add(fbitem);//KLine、TimeChart
                               }
                               else
                               {
                                   fallbacks.RemoveAt(1);
                                   fallbacks.Add(fbitem);
                               }
                           }
                       }
                   }
               }
           #endregion 要增加记忆功能

        }

      
        #region 返回历史记录
            /// <summary>
            /// Pops entries from the end, applying each to CurPluginId (and CurPanelId for plugin
            /// 1003) until plugin or panel differs from what was showing; the reached entry is
            /// removed too. Returns false when only the base entry remains, after applying its
            /// plugin; otherwise true, also for an empty list.
            /// </summary>
            public bool DeleteFallbackItem()
            {
                int oldPluginId = this.CurPluginId;
                int oldPanelId = this.CurPanelId;
                bool historyIsOk = true;
                // E.g. with [(1000,-1), (1003,2), (1005,-1)] while 1005 shows: the first pass
                // applies 1005, removes it and repeats since nothing changed; the second applies
                // 1003 with panel 2, removes it and stops, leaving [(1000,-1)] and returning true.
                do
                {
                    if (fallbacks.Count <= 1)
                    {
                        if (fallbacks.Count == 1)
                        {
                            this.CurPluginId = fallbacks.Last().PluginId;
                            historyIsOk = false;
                        }
                        break;
                    }

                    this.CurPluginId = fallbacks.Last().PluginId;
                    // Panels are restored only for plugin 1003, the one AddFallbackItem tracks
                    // panels for; for other plugins CurPanelId keeps its value.
                    if (this.CurPluginId == 1003)
                    {
                        CurPanelId = fallbacks.Last().PanelId;
                    }

                    fallbacks.RemoveAt(fallbacks.Count - 1);

                    // Each assignment above fires its change event at once, so entries equal to
                    // the current view raise nothing before the loop stops.
                    if (oldPluginId != this.CurPluginId)
                    {
                        break;
                    }
                    if (oldPanelId != this.CurPanelId)
                    {
                        break;
                    }
                } while (true);

                return historyIsOk;
            }
        #endregion 返回历史记录
        /// <summary>
        /// Created during type initialization, which also runs the constructor and so the first
        /// GetLayouts.
        /// </summary>
        private static LayoutOperation _Instance = new LayoutOperation();
        public static LayoutOperation CurLayout
        {
            get { return LayoutOperation._Instance; }
        }
    }
}
