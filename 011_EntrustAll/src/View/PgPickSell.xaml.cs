/*
 * Sell-entry page: an account combo, code, price and amount boxes, several data grids and a
 * function list all read and write one PickSellViewModel. The constructor runs RefreshContent,
 * which fills the accounts, applies the price and volume step settings, builds the view model
 * through InitContent and hooks a paste filter on the code box. LoadBase then binds the grids to
 * the view model's sources. An order leaves the page when the boxes are copied into
 * vm.OperateParam and ExecuteOPerateCmd or ExecuteScanCmd runs, from the pick button, the scan
 * button or a double-click on a holding. Choosing an account reads an XML setting that decides
 * whether the price box is read-only.
 */
using COM;
using COM.TradeCore;
using COM.TradeCore.E_Stock;
using TORREBEX.Communication;
using TORREBEX.WPF.Controls;
using EntrustAll.ViewModel;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using TradeCore.Controls.CustomKeyBoard;
using COM.Model;
using COM.XmlOperate;

namespace EntrustAll.View
{
    /// <summary>
    /// PgPickSell.xaml 的交互逻辑
    /// </summary>
    public partial class PgPickSell : Page
    {
        /// <summary>
        /// Created in InitContent. It is the page's DataContext and is also handed to ctrlPostion,
        /// so both edit the same OperateParam and grid sources.
        /// </summary>
        private PickSellViewModel vm;
        public PgPickSell()
        {
            InitializeComponent();
            RefreshContent();
        }
        private void UpdateTradeSetting()
        {
            // Both step settings are passed to the price and amount boxes as strings, so the boxes
            // step by the configured price gap and volume gap.
            txtPrice.ValueChangeSetting = TradeData.cTradeSet.PriceGap.ToString();
            txtAmount.ValueChangeSetting = TradeData.cTradeSet.VolumeGap.ToString();
        }
        private void InitContent()
        {
            vm = new PickSellViewModel();
            DataContext = vm;
            ctrlPostion.SetContext(vm);
            // The list shows every value of E_FunctionButtonForButton. The handler below matches
            // the selected value by its ToString text, so each case string has to equal an enum
            // member name exactly.
            lstBoxFunc.ItemsSource = Enum.GetValues(typeof(COM.TradeCore.E_Stock.E_FunctionButtonForButton));
            lstBoxFunc.SelectionChanged += (s, e) =>
                {
                    switch (Convert.ToString(lstBoxFunc.SelectedItem))
                    {
                        case "Q查":

                            // Loads the query result into dgDeal. The position and entrust cases
                            // below work the same way, each with its own menu enum.
                            vm.LoadDataGridFunc(Enum_MenuButton.Enum_Query, this.dgDeal);


                            break;
                        case "E撤":
                            // Choosing Cancel returns before anything runs, so no revoke is sent.
                            if (MessageBox.Show("确定全部撤单？", this.Title, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                                return;
                            vm.LoadDataGridFunc(Enum_MenuButton.Enum_RevokeAll, this.dgDeal);
                            // Runs after the revoke-all load, so the deal data is refreshed once
                            // the revoke has been issued.
                            vm.UpdateDeal();

                            break;
                        // Selecting this item does nothing.
                        case "D资":
                            break;

                        case "R持":


                            vm.LoadDataGridFunc(Enum_MenuButton.Enum_Position, this.dgDeal);


                            break;

                        case "Y约":
                            vm.LoadDataGridFunc(Enum_MenuButton.Enum_Entrust, this.dgDeal);
                            break;
                    }

                };
        }
        /// <summary>
        /// Every call builds a new view model and adds another SelectionChanged handler and another
        /// paste handler. First() throws if GlobalData.LstTradeAccout is empty, so at least one
        /// account must be loaded before the page is built.
        /// </summary>
        public void RefreshContent()
        {
            tradeaccount_cmb.ItemsSource = GlobalData.LstTradeAccout;
            tradeaccount_cmb.SelectedIndex = 0;
            tradeaccount_cmb.DisplayMemberPath = @"TradeAccount";
            tradeaccount_cmb.SelectedValuePath = @"TradeAccount";
            tradeaccount_cmb.Text = GlobalData.LstTradeAccout.First().TradeAccount;

            string seting = TradeData.cTradeSet.QueryOverTime.ToString();
            if (null != seting)
            {
                ctrlTime.vm.QueryOverTime = seting;
            }
            UpdateTradeSetting();
            // Must come before InitListBox, because ctrlPostion receives its view model in
            // InitContent.
            InitContent();

            ctrlPostion.InitListBox(txtPrice, txtAmount);
            txtCode.Text = "";

            DataObject.AddPastingHandler(txtCode,
                delegate(object sender1, DataObjectPastingEventArgs e1)
                {
                    if (e1.DataObject.GetDataPresent(typeof(String)))
                    {
                        String text = (String)e1.DataObject.GetData(typeof(String));
                        string trimmed = text.Trim();
                        // Keeps only the last six characters of the trimmed paste. For example,
                        // "SH600000" becomes "600000"; text shorter than six characters is kept
                        // whole and then fails the length check.
                        string code = trimmed.Length >= 6 ? trimmed.Substring(trimmed.Length - 6, 6) : trimmed;
                        double money;
                        bool isdouble = Double.TryParse(code, out money);
                        // Accepted only if all six characters parse as a number and the first is
                        // "6". Anything else shows a message box, and the paste is cancelled.
                        if (isdouble && code.Length == 6 && code.StartsWith("6"))
                        {

                            // The text is set through the dispatcher so it lands after the paste
                            // event finishes. CancelCommand below stops the raw clipboard text from
                            // being inserted.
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
                    // Pastes that contain no string data are cancelled here as well.
                    e1.CancelCommand();
                });
        }


        /// <summary>
        /// Binds each grid to the matching view model collection. dgHold and dgDeal both take their
        /// AutoGenerateColumns value from vm.dealSourceColumns.
        /// </summary>
        private void LoadBase(object sender, RoutedEventArgs e)
        {
            this.dgOrder.ItemsSource = vm.SellOrderSource;
            this.dgAsset.ItemsSource = vm.SellAssetSource;
            this.dgDeal.ItemsSource = vm.dealSource;
            this.dgHold.ItemsSource = vm.holdSource;
            this.dgSellerHold.ItemsSource = vm.retainHoldSource;
            this.dgHold.AutoGenerateColumns = vm.dealSourceColumns;
            this.dgDeal.AutoGenerateColumns = vm.dealSourceColumns;
            // F2 in either box opens the on-screen keyboard for that box.
            txtPrice.KeyDown += this.ShowKeyboardWizard;
            txtAmount.KeyDown += this.ShowKeyboardWizard;
            txtCode.Focus();
            // After this handler is added, each later focus of the code box selects all of its
            // text, so typing replaces the previous code.
            txtCode.GotFocus += (s, e2) =>
                {
                    txtCode.SelectAll();
                };
        }
        public void Update()
        {

        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
        }
        /// <summary>
        /// Each F2 press creates and adds a new KeyBoard. Its KeyUp event clears the target box,
        /// and each button click appends the button's text to it.
        /// </summary>
        private void ShowKeyboardWizard(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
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
                // The keyboard's left edge lines up with the box and its top sits 35 units below
                // the box's top. The right and bottom margins are measured from the page's actual
                // size.
                Thickness th = new Thickness(sp.X, sp.Y + 35, this.ActualWidth - sp.X, this.ActualHeight - (sp.Y + keyBoard.ActualHeight + 50));
                keyBoard.Margin = th;
                Grid grid_content = this.Content as Grid;
                // The keyboard is shown only when the page content is a Grid. It then spans 3 rows
                // and 2 columns.
                if (grid_content != null)
                {
                    grid_content.Children.Add(keyBoard);
                    Grid.SetRowSpan(keyBoard, 3);
                    Grid.SetColumnSpan(keyBoard, 2);
                }
            }
        }
        /// <summary>
        /// Double-clicking a holding row fills in code, account and sellable volume, then submits a
        /// sell immediately, unless nothing is sellable. An empty price box is sent as 0.
        /// </summary>
        private void dgHold_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!(dgHold.CurrentItem is Hashtable))
                return;
            Hashtable ht = (Hashtable)dgHold.CurrentItem;
            this.txtCode.Text = Convert.ToString(ht["证券代码"]);
            this.tradeaccount_cmb.Text = Convert.ToString(ht["股东代码"]);
            this.txtAmount.Text = Convert.ToString(ht["可卖数量"]);
            if (Convert.ToString(ht["可卖数量"]) == "0")
            {
                this.txtPrice.Text = "0.00";
            }

            vm.UpdateCodeName(this.txtCode);
            vm.OperateParam.OP_Query = 0;
            vm.OperateParam.QueryOverTime = ctrlTime.vm.QueryOverTime;
            vm.OperateParam.StockCode = this.txtCode.Text;
            vm.OperateParam.StockID = tradeaccount_cmb.Text;
            vm.OperateParam.Price = Convert.ToDouble(txtPrice.Value);
            vm.OperateParam.Volume = Convert.ToInt32(txtAmount.Value);
            // The volume is cut down to whole thousands when it is at least 1000, and otherwise
            // kept as it is. For example, 2500 gives 2 × 1000 = 2000, and 800 gives count 0, so
            // 800 is kept.
            int count = vm.OperateParam.Volume / 1000;
            int remain = vm.OperateParam.Volume % 1000;
            if (count > 0)
            {
                vm.OperateParam.Volume = count * 1000;
            }
            else
            {
                vm.OperateParam.Volume = remain;
            }
            if (vm.OperateParam.Volume == 0)
            {
                MessageBox.Show("请检查下单数量！", "提示");
                return;
            }
            // Reached only with a volume that is not zero. OP_Query is 0 here, the same value the
            // pick button uses.
            vm.ExecuteOPerateCmd();

        }
        /// <summary>
        /// An empty box and the forms "0" and "0.00" all count as no volume. An empty price box,
        /// which an account whose price is read-only may leave, is sent as 0.
        /// </summary>
        private void btnPick_Click(object sender, RoutedEventArgs e)
        {
            if (txtAmount.Text == string.Empty || txtAmount.Text == "0" || txtAmount.Text == "0.00")
            {
                MessageBox.Show("请检查下单数量！", "提示");
            }
            else
            {
                // The fields are copied in the same way as on a holding double-click, but the
                // volume is sent as entered, with no rounding to thousands.
                vm.OperateParam.OP_Query = 0;
                vm.OperateParam.QueryOverTime = ctrlTime.vm.QueryOverTime;
                vm.OperateParam.StockCode = txtCode.Text;
                vm.OperateParam.StockID = tradeaccount_cmb.Text;
                vm.OperateParam.Price = Convert.ToDouble(txtPrice.Value);
                vm.OperateParam.Volume = Convert.ToInt32(txtAmount.Value);
                vm.ExecuteOPerateCmd();
            }
        }

        private void btnScan_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the pick button, "0.00" passes this check. OP_Query and QueryOverTime are
            // also not set here, so the scan uses whatever values they already hold.
            if (txtAmount.Text == string.Empty || txtAmount.Text == "0")
            {
                MessageBox.Show("请检查下单数量！", "提示");
            }
            else
            {
                vm.OperateParam.StockCode = txtCode.Text;
                vm.OperateParam.StockID = tradeaccount_cmb.Text;
                vm.OperateParam.Price = Convert.ToDouble(txtPrice.Value);
                vm.OperateParam.Volume = Convert.ToInt32(txtAmount.Value);
                // The scan has ended when this returns, so pick and scan stay usable.
                vm.ExecuteScanCmd();
            }
        }

        /// <summary>
        /// Suggested volume. If price times volume reaches 50000, the entered volume is shown.
        /// Otherwise it shows the smallest multiple of 10 whose value reaches 50000. Example: price
        /// 12.5 gives Ceiling(50000/125)*10 = 4000, and 4000 x 12.5 = 50000. A price that is empty,
        /// 0 or not a number gives no suggestion.
        /// </summary>
        private void txtAmount_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.txtPrice.Value != 0 && this.txtAmount.Value != 0)
            {
                if (Convert.ToDouble(this.txtPrice.Value) * Convert.ToDouble(this.txtAmount.Value) - 50000 >= 0)
                {
                    // Floor drops any fraction of the entered volume before it is shown.
                    txtBalanceValue.Text = Convert.ToString(Math.Floor(Convert.ToDouble(txtAmount.Value)));
                }
                else
                {
                    this.txtBalanceValue.Text = Convert.ToString(Math.Ceiling(50000 / (Convert.ToDouble(this.txtPrice.Value) * 10)) * 10);
                }
            }
        }
        private void TradeAccountChange(string strTradeAccount)
        {
            // INVESTOR_PROPERTY_0-普通，1专业产品 ,5专业测评,8信用
            int INVESTOR_PROPERTY = 0;
            // The property code is added to this prefix to form the settings key.
            string str_INVESTOR_PROPERTY = "INVESTOR_PROPERTY_";
            var temp = GlobalData.LstTradeAccout.Where(p => p.TradeAccount == strTradeAccount);
            if (temp.Count() > 0)
            {
                // Only the codes 0, 1, 5 and 8 are recognised. Any other code, or an account that
                // is not found, leaves the value at 0.
                switch (temp.First().Prop.ToString())
                {
                    case "0":
                        INVESTOR_PROPERTY = 0;
                        break;
                    case "1":
                        INVESTOR_PROPERTY = 1;
                        break;
                    case "5":
                        INVESTOR_PROPERTY = 5;
                        break;
                    case "8":
                        INVESTOR_PROPERTY = 8;
                        break;
                }
            }

            str_INVESTOR_PROPERTY += INVESTOR_PROPERTY;
            // The key is the combo's current text followed by the prefix and the code. For
            // example, account "A1" with code 5 looks up "A1INVESTOR_PROPERTY_5" in the
            // "TradeAccount" section.
            string strTemp = NMXmlOperater.GetValue("TradeAccount", this.tradeaccount_cmb.Text + str_INVESTOR_PROPERTY);
            this.txtPrice.CanInputNull = true;
            // If a setting exists, the price box is read-only and may stay empty. Otherwise it can
            // be edited and must not be left empty.
            if (strTemp != null)
            {
                txtPrice.IsReadOnly = true;
            }
            else
            {
                txtPrice.IsReadOnly = false;
                this.txtPrice.CanInputNull = false;
            }
        }
        private void cmb_tradeaccount_SelectionChanged(object sender, EventArgs e)
        {
            TradeAccountChange(tradeaccount_cmb.Text);
        }

    }
}
