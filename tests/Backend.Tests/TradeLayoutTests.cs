/*
 * Tests the trade view models' commands and input check, the layout's back history, the menu
 * history, and saving and reopening named layouts. Commands receive string parameters, as XAML
 * would pass them. LayoutOperation.CurLayout and HistoryMenuAction are static, so those tests work
 * on state that lives for the whole run.
 */
using System.Collections.Generic;
using System.IO;
using COM.Layout;
using COM.TradeCore;
using COM.TradeCore.DatagridCore;
using TORREBEX.WPF.Core;
using Xunit;

namespace Backend.Tests
{
    public class TradeCoreTests
    {
        [Fact]
        public void QuickAmountTakesAFractionOfTheMaximum()
        {
            var vm = new AsyncExEntrustViewModel { MaxAmount = 1000 };
            // "4" takes a quarter of MaxAmount: 1000 / 4 = 250.
            vm.QuickAmountCmd.Execute("4");
            Assert.Equal(250, vm.Amount);
            // "0" leaves the amount unchanged at 250.
            vm.QuickAmountCmd.Execute("0");
            Assert.Equal(250, vm.Amount);
        }

        [Fact]
        public void CheckedListSelectsAllInvertsAndClearsFromXamlParameters()
        {
            var grid = new DatagridCheckedBase<ModelCheckBase>
            {
                LstData = new List<ModelCheckBase> { new ModelCheckBase(), new ModelCheckBase { IsChecked = true } }
            };
            // "10" inverts each box, so false, true becomes true, false.
            grid.CmdSelect.Execute("10");
            Assert.Equal(new[] { true, false }, grid.LstData.ConvertAll(m => m.IsChecked));
            // "1" checks every row, and "0" below clears every row.
            grid.CmdSelect.Execute("1");
            Assert.True(grid.LstData.TrueForAll(m => m.IsChecked));
            grid.CmdSelect.Execute("0");
            Assert.True(grid.LstData.TrueForAll(m => !m.IsChecked));
        }

        /// <summary>
        /// Replaces the price and amount checks with simple ones, and counts through
        /// PropertyChanged each time FocusCode changes to true.
        /// </summary>
        class CheckedEntrust : AsyncXHTYEntrustViewModel
        {
            public int CodeFocus;
            public CheckedEntrust() { PropertyChanged += (s, e) => { if (e.PropertyName == "FocusCode" && FocusCode) CodeFocus++; }; }
            public override bool CheckPrice(ref string result) { if (Price > 0) return true; result = "price"; return false; }
            public override bool CheckAmount(ref string result) { return Amount > 0; }
        }

        [Fact]
        public void SingleEntrustChecksRunInOrderAndFocusTheCodeBox()
        {
            var vm = new CheckedEntrust { StockCode = "600000", Amount = 100 };
            string msg = string.Empty;
            // Price is 0, so the price check fails and its "price" text is what CheckXHTYInput
            // hands back in msg.
            Assert.False(CheckInputCore.CheckXHTYInput(vm, vm, ref msg));
            Assert.Equal("price", msg);
            vm.Price = 10.5m;
            int before = vm.CodeFocus;
            Assert.True(CheckInputCore.CheckXHTYInput(vm, vm, ref msg));
            // A passing check sets FocusCode to true exactly once.
            Assert.Equal(before + 1, vm.CodeFocus);
        }
    }

    public class LayoutTests
    {
        [Fact]
        public void BackHistoryKeepsTheBaseEntryAndSkipsChartSwitches()
        {
            var layout = LayoutOperation.CurLayout;
            // CurLayout is shared, so its history is emptied first.
            layout.fallbacks.Clear();
            layout.AddFallbackItem(1000, -1);
            layout.AddFallbackItem(1003, (int)LayoutOperation.PANELTYPE.TimeChart);
            layout.AddFallbackItem(1003, (int)LayoutOperation.PANELTYPE.KLine);
            layout.AddFallbackItem(1003, (int)LayoutOperation.PANELTYPE.FTen);
            // Four adds leave three entries, so one of the chart switches on plugin 1003 is not
            // stored as its own step.
            Assert.Equal(3, layout.fallbacks.Count);
            layout.CurPluginId = 1003;
            layout.CurPanelId = (int)LayoutOperation.PANELTYPE.FTen;
            Assert.True(layout.DeleteFallbackItem());
            Assert.Equal((int)LayoutOperation.PANELTYPE.KLine, layout.CurPanelId);
            // The next step back moves to plugin 1000 yet returns false.
            Assert.False(layout.DeleteFallbackItem());
            Assert.Equal(1000, layout.CurPluginId);
        }

        [Fact]
        public void MenuHistoryGoesBackAndDropsForwardEntriesOnAdd()
        {
            HistoryMenuAction.Add(new HistoryMenu("a", 1));
            HistoryMenuAction.Add(new HistoryMenu("b", 2));
            HistoryMenuAction.Add(new HistoryMenu("c", 3));
            HistoryMenuAction.Back();
            Assert.Equal(2, HistoryMenuAction.CurrentHistory.MenuID);
            // After one step back, a forward entry, c, exists.
            Assert.True(HistoryMenuAction.IsGo);
            HistoryMenuAction.Add(new HistoryMenu("d", 4));
            // Adding while back in history drops the forward entry c.
            Assert.False(HistoryMenuAction.IsGo);
            HistoryMenuAction.Back();
            // Going back from d returns to b, not c, showing that c was removed.
            Assert.Equal(2, HistoryMenuAction.CurrentHistory.MenuID);
            HistoryMenuAction.Add(new HistoryMenu("d", 4));
            Assert.Equal(4, HistoryMenuAction.CurrentHistory.MenuID);
        }

        [Fact]
        public void LayoutsAreSavedAndOpenedByName()
        {
            // The folder name is fresh and random, so each run starts with no saved layouts.
            var oper = new PluginOperate { LayoutFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Layouts.xml") };
            oper.OpenPluginIds.AddRange(new[] { "1003", "2001" });
            oper.SaveLayouts("trade");
            oper.OpenPluginIds.Clear();
            // A layout with no plugins is saved and listed too, after the earlier one.
            oper.SaveLayouts("empty");
            Assert.Equal(new[] { "trade", "empty" }, oper.GetLayoutInfos().ConvertAll(l => l.Name));
            var opened = new List<string>();
            oper.PluginOpened += (id, args) => opened.Add(id + ":" + args.Length);
            // Each saved id, in saved order, raises PluginOpened with the argument array the
            // factory builds. OpenPluginIds is then filled again with the same ids.
            oper.OpenLayouts("trade", id => new object[] { id });
            Assert.Equal(new[] { "1003:1", "2001:1" }, opened);
            Assert.Equal(new[] { "1003", "2001" }, oper.OpenPluginIds);
        }
    }
}
