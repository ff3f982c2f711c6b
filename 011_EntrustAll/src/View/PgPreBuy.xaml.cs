/*
 * Buy-entry page: it mirrors the sell page, but uses a PreBuyViewModel and accepts pasted codes
 * that start with "3" or "0". The constructor runs InitBuyContent, which fills the account combo,
 * applies the step settings, creates the view model and passes it to ctrlPostion, then asks it for
 * the buyable amount. Orders and queries go out from OnPreviewKeyDown: each fills vm.OperateParam
 * and calls ExecuteOperate with F3 as the operate key. OP_Query tells them apart: 5 for a query
 * and 0 for an order. The page implements IUpdataUC through an empty Update.
 */
using COM;
using COM.Interface;
using COM.Model;
using COM.TradeCore;
using COM.TradeCore.E_Stock;
using COM.XmlOperate;
using EntrustAll.ViewModel;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using TradeCore.Controls.CustomKeyBoard;


namespace EntrustAll.View
{
    /// <summary>
    /// PgPreBuy.xaml 的交互逻辑
    /// </summary>
    public partial class PgPreBuy : Page, IUpdataUC
    {
        /// <summary>
        /// Remains null until InitBuyContent has run. UpdateTradeSetting checks for this case.
        /// </summary>
        private PreBuyViewModel vm;
        public PgPreBuy()
        {
            InitializeComponent(); 
            InitBuyContent();
        }
        private void UpdateTradeSetting()
        {
            // During construction this runs before the view model exists, so DataUpdate is
            // skipped. Page_Loaded runs it again once vm is set.
            if (vm != null)
            {
                vm.DataUpdate();
            }
            txtPrice.ValueChangeSetting = TradeData.cTradeSet.PriceGap.ToString();
            txtAmount.ValueChangeSetting = TradeData.cTradeSet.VolumeGap.ToString();
            // Passes the new settings on to the timing control too. The sell page does not do this
            // step.
            this.ctrlTime.UpdateTradeSetting();

        }
        private void TxtPrice_KeyDown(object sender, KeyEventArgs e)
        {

        }
        private void InitBuyContent()
        {
            // The progress indicator is hidden only when the view model reports batch-order mode.
            // Otherwise it stays visible.
            pgrLoading.Visibility = Visibility.Visible;
            cmbAccount.ItemsSource = GlobalData.LstTradeAccout;
            cmbAccount.SelectedIndex = 0;
            cmbAccount.DisplayMemberPath = @"TradeAccount";
            cmbAccount.SelectedValuePath = @"TradeAccount";
            // As on the sell page, First() requires at least one trade account.
            cmbAccount.Text = GlobalData.LstTradeAccout.First().TradeAccount;
            UpdateTradeSetting();

            vm = new PreBuyViewModel();
            this.DataContext = vm;
            ctrlPostion.SetContext(vm);
            ctrlPostion.InitListBox(txtPrice, txtAmount);

            if (vm.isBatchOrder)
            {
                pgrLoading.Visibility = Visibility.Collapsed;
            }

            this.txtCode.Text = "";

            PreBuyViewModel preVM = vm as PreBuyViewModel;
            // The buyable amount is refreshed only after ctrlPostion has its context and its list
            // box is bound to the price and amount boxes.
            preVM.UpdateCanAmount();



            DataObject.AddPastingHandler(txtCode,
              delegate(object sender1, DataObjectPastingEventArgs e1)
              {
                  if (e1.DataObject.GetDataPresent(typeof(String)))
                  {
                      String text = (String)e1.DataObject.GetData(typeof(String));
                      string trimmed = text.Trim();
                      string code = trimmed.Length >= 6 ? trimmed.Substring(trimmed.Length - 6, 6) : trimmed;
                      double money;
                      bool isdouble = Double.TryParse(code, out money);
                      // A six-character numeric tail that starts with "3" or "0" is accepted.
                      // Anything else is rejected with a message and the paste is cancelled.
                      if (isdouble && code.Length == 6 && (code.StartsWith("3") || code.StartsWith("0")))
                      {

                          Dispatcher.BeginInvoke(new Action(delegate
                          {
                              txtCode.Text = code;
                          }));
                          e1.Handled = true;

                      }
                      else
                      {
                          MessageBox.Show("请输入正确的价格");
                          e1.Handled = true;
                          e1.CancelCommand();
                          return;
                      }
                  }
                  e1.CancelCommand();
              });

        }
        /// <summary>
        /// Works like the sell page keyboard, but opens on F5 instead of F2. Each key press adds a
        /// new keyboard to the page grid.
        /// </summary>
        private void ShowKeyboardWizard(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                KeyBoard keyBoard = new KeyBoard();
                keyBoard.Text = "";
                keyBoard.KeyUp += (s, e2) =>
                    {
                        TextBox tb = (sender as TextBox);
                        tb.Text = "";
                    };
                keyBoard.OnButtonClick += (s, e3) =>
                    {
                        (sender as TextBox).Text += e3;
                    };
                keyBoard.HorizontalAlignment = HorizontalAlignment.Left;
                keyBoard.VerticalAlignment = VerticalAlignment.Top;
                Point sp = (sender as TextBox).TranslatePoint(new Point(0, 0), this);
                Thickness th = new Thickness(sp.X, sp.Y + 35, this.ActualWidth - sp.X, this.ActualHeight - (sp.Y + keyBoard.ActualHeight + 50));
                keyBoard.Margin = th;
                Grid grid_content = this.Content as Grid;
                if (grid_content != null)
                {
                    grid_content.Children.Add(keyBoard);
                    Grid.SetRowSpan(keyBoard, 3);
                    Grid.SetColumnSpan(keyBoard, 2);
                }
            }
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.F4)
            {
                // Moving focus to the submit button first lets an edit still in progress in a box
                // finish before the values are read.
                this.btnSubmit.Focus();

                // OP_Query 5 marks this as a query of the code in txtCode, so no price or volume
                // is set. The operate key is still F3, the same as for an order.
                this.vm.OperateParam.OP_Query = 5;

                KeyEventArgs kArgs = e;
                Key key = Key.F3;
                this.vm.OperateParam.QueryCode = this.txtCode.Text;
                this.vm.OperateParam.QueryOverTime = this.ctrlTime.vm.QueryOverTime;
                this.vm.OperateParam.OP_Operate = key;
                MouseEventArgs mArgs = null;
                this.vm.ExecuteOperate(ref kArgs, ref mArgs);
            }

            // F1 and F3 both submit the order, and both are passed on as F3. A price text that is
            // not a number rejects the order.
            if (e.Key == Key.F1 || e.Key == Key.F3)
            {
                this.btnSubmit.Focus();
                double price;
                if (!double.TryParse(this.txtPrice.Text, out price))
                {
                    MessageBox.Show("请输入正确的价格");
                    return;
                }

                KeyEventArgs kArgs = e;
                this.vm.OperateParam.OP_Query = 0;
                Key key = Key.F3;
                this.vm.OperateParam.StockCode = this.txtCode.Text;
                this.vm.OperateParam.StockID = this.cmbAccount.Text;
                this.vm.OperateParam.Price = price;
                // The volume is converted as entered, with no zero check and no rounding, unlike
                // the sell page.
                this.vm.OperateParam.Volume = Convert.ToInt32(this.txtAmount.Value);
                this.vm.OperateParam.QueryOverTime = this.ctrlTime.vm.QueryOverTime;
                this.vm.OperateParam.OP_Operate = key;
                MouseEventArgs mArgs = null;
                this.vm.ExecuteOperate(ref kArgs, ref mArgs);
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs again after construction so that vm.DataUpdate takes place and the timing
            // control receives the settings.
            UpdateTradeSetting();
        }

        public void Update()
        {
        }

        /// <summary>
        /// Double-clicking a holding only fills the code and account and updates the code name. It
        /// does not submit an order.
        /// </summary>
        private void dgHold_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!(dgHold.CurrentItem is Hashtable))
                return;
            Hashtable ht = (Hashtable)dgHold.CurrentItem;
            this.txtCode.Text = Convert.ToString(ht["证券代码"]);
            vm.UpdateCodeName(this.txtCode);
            this.cmbAccount.Text = Convert.ToString(ht["股东代码"]);
        }
    }
}
