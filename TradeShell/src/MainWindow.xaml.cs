/*
 * The tab control drives the window. Each selection records menu history, stores the tab index as
 * the only open plugin id, unloads the previous view model and loads the new one. Toolbar buttons
 * act on whatever CurrentModel finds for the tab shown. A restored layout comes back through
 * PluginOpened, which turns the id into a tab index again.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using COM.Interface;
using COM.Layout;
using COM.Model;
using COM.TradeCore;
using DB.Database;
using EntrustAll.ViewModel;
using Microsoft.Win32;
using TORREBEX.WPF.Core;

namespace TradeShell
{
    /// <summary>
    /// The order pages, the cancel-order grid, today's delisting buy orders and the goods list, one
    /// tab each; showing a tab loads its view model, leaving it unloads it.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly HangCancelOrder vmCancel = new HangCancelOrder();
        private readonly DelistEntrustViewModel vmDelist = new DelistEntrustViewModel(true);
        private readonly GoodsInfoViewModel_YS vmGoods = GoodsInfoViewModel_YS.GetGoodsInfoVm();
        /// <summary>
        /// The ITradeFunc whose page is loaded now, kept so that the next selection can unload it.
        /// </summary>
        private ITradeFunc current;
        /// <summary>
        /// True only while ShowHistory changes the tab, so back and forward moves add no new
        /// history entries.
        /// </summary>
        private bool moving;

        public MainWindow()
        {
            InitializeComponent();
            tabCancel.DataContext = vmCancel;
            tabDelist.DataContext = vmDelist;
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            timer.Tick += (s, e) =>
            {
                // The grid is rebound whenever LstGoodsInfo returns a different collection object
                // from the one it already shows.
                if (dgGoods.ItemsSource != vmGoods.LstGoodsInfo)
                    dgGoods.ItemsSource = vmGoods.LstGoodsInfo;
            };
            timer.Start();
            // Ids are tab indexes as text, as Tabs_SelectionChanged stores them; an id that is not
            // a number makes int.Parse throw.
            UcfContext.PluginOper.PluginOpened += (id, args) => tabs.SelectedIndex = int.Parse(id);
        }

        /// <summary>
        /// The view model of the tab shown: a page's data context or the tab's.
        /// </summary>
        private object CurrentModel()
        {
            TabItem tab = tabs.SelectedItem as TabItem;
            if (tab == null)
                return null;
            // A tab holding a Frame takes its model from the hosted page's DataContext; any other
            // tab carries its model itself.
            Frame frame = tab.Content as Frame;
            if (frame == null)
                return tab.DataContext;
            FrameworkElement page = frame.Content as FrameworkElement;
            return page == null ? null : page.DataContext;
        }

        private void Tabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged also bubbles up from selectors inside the tabs, such as the grids,
            // so only events raised by tabs itself are handled.
            if (e.Source != tabs)
                return;
            if (!moving)
                HistoryMenuAction.Add(new HistoryMenu(Convert.ToString((tabs.SelectedItem as TabItem).Header), tabs.SelectedIndex));
            MenuLinkage.AddMainMenuItem(tabs.SelectedIndex);
            // Only the tab shown is recorded, so a saved layout holds exactly one id.
            UcfContext.PluginOper.OpenPluginIds.Clear();
            UcfContext.PluginOper.OpenPluginIds.Add(tabs.SelectedIndex.ToString());
            // The old model is unloaded before current is replaced; in the other order, the old
            // page would stay loaded.
            if (current != null)
                current.UnLoadPage();
            current = CurrentModel() as ITradeFunc;
            if (current != null)
                current.LoadPage();
            if (tabs.SelectedItem == tabGoods)
                vmGoods.RefreshCurrent();
        }

        /// <summary>
        /// Back and forward through the tabs shown (menu history).
        /// </summary>
        private void Back_Click(object sender, RoutedEventArgs e)
        {
            if (HistoryMenuAction.IsBack)
            {
                HistoryMenuAction.Back();
                ShowHistory();
            }
        }

        private void Go_Click(object sender, RoutedEventArgs e)
        {
            if (HistoryMenuAction.IsGo)
            {
                HistoryMenuAction.Go();
                ShowHistory();
            }
        }

        private void ShowHistory()
        {
            moving = true;
            // Setting SelectedIndex raises Tabs_SelectionChanged during this assignment, so moving
            // is still true when that handler checks it.
            tabs.SelectedIndex = HistoryMenuAction.CurrentHistory.MenuID;
            moving = false;
        }

        /// <summary>
        /// A layout keeps the tab shown under the name typed.
        /// </summary>
        private void SaveLayout_Click(object sender, RoutedEventArgs e)
        {
            LayoutOperation.CurLayout.SaveCurrentLayout(txtLayout.Text);
        }

        private void LoadLayout_Click(object sender, RoutedEventArgs e)
        {
            LayoutOperation.CurLayout.GetLayouts();
            LayoutOperation.CurLayout.LoadLayout(txtLayout.Text, true);
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            if (current != null)
                current.Refresh();
            if (tabs.SelectedItem == tabGoods)
                vmGoods.RefreshCurrent();
        }

        private void Export_Click(object sender, RoutedEventArgs e)
        {
            IExport2File export = CurrentModel() as IExport2File;
            if (export == null || !export.CanExport())
            {
                MsgHelper.ShowMsg("没有可导出的数据!");
                return;
            }
            IExport2FileWithName named = export as IExport2FileWithName;
            // The suggested name is GetUseFor's value when the model implements
            // IExport2FileWithName, otherwise a fixed default, followed by .xls.
            SaveFileDialog dialog = new SaveFileDialog { FileName = (named == null ? "导出" : named.GetUseFor()) + ".xls" };
            // ShowDialog returns bool?, so both false and null count as no file chosen.
            if (dialog.ShowDialog(this) != true)
                return;
            string result;
            export.Export2Excel(dialog.FileName, out result);
            MsgHelper.ShowMsg(result);
        }

        private void More_Click(object sender, RoutedEventArgs e)
        {
            // More rows are fetched only if there are any and no fetch is under way, so repeated
            // clicks cannot start overlapping fetches.
            if (vmCancel.HasMore() && !vmCancel.IsMoreGetting())
                vmCancel.GetMore();
        }

        private void Cancel_DoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            vmCancel.MouseDoubleClick(dgCancel.SelectedItem);
        }

        /// <summary>
        /// A goods chosen in the list becomes the goods of the delisting page, which is shown (and so
        /// listens) first.
        /// </summary>
        private void Goods_DoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            GoodsInfo_ys goods = dgGoods.SelectedItem as GoodsInfo_ys;
            // An empty selection, an unloaded goods list or an unknown code all leave stock null,
            // and then nothing happens.
            Stock stock = goods == null || Database.AllStockList == null ? null : Database.AllStockList.FirstOrDefault(s => s.ProdCode == goods.GoodCode);
            if (stock == null)
                return;
            tabs.SelectedItem = tabDelist;
            TradeUtil.Instance.GetDelistSell(stock);
        }
    }
}
