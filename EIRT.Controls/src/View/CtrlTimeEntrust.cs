using System.Windows.Controls;
using System.Windows.Data;
using COM.Model;
using TORREBEX.WPF.Core;

namespace EIRT.Controls.View
{
    /// <summary>
    /// The time limit of an order's query: how long the page waits for the server's answer.
    /// </summary>
    public class TimeEntrustViewModel : ViewModelBase
    {
        public string QueryOverTime
        {
            get { return GetValue(() => QueryOverTime); }
            set { SetValue(() => QueryOverTime, value); }
        }
    }

    /// <summary>
    /// Shows and edits QueryOverTime of its view model, which a page may replace through DataContext.
    /// </summary>
    public class CtrlTimeEntrust : UserControl
    {
        public CtrlTimeEntrust()
        {
            DataContext = new TimeEntrustViewModel();
            TextBox box = new TextBox { Width = 60 };
            box.SetBinding(TextBox.TextProperty, new Binding("QueryOverTime") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(new TextBlock { Text = "查询超时(秒)", Width = 70 });
            panel.Children.Add(box);
            Content = panel;
        }

        public TimeEntrustViewModel vm
        {
            get { return DataContext as TimeEntrustViewModel; }
        }

        /// <summary>
        /// Takes the time limit from the trade settings.
        /// </summary>
        public void UpdateTradeSetting()
        {
            if (vm != null)
                vm.QueryOverTime = TradeData.cTradeSet.QueryOverTime.ToString();
        }
    }
}
