/*
 * Code-behind for a pre-sell order page that wires its controls to a PreSellViewModel taken from
 * the page's DataContext. The constructor builds the XAML tree and then hooks the events, so the
 * view model must already be in DataContext by then. Focus changes, Enter keys and function keys
 * are forwarded to view model methods. Loaded hands sub-view-models to the position and time
 * controls, and Unloaded calls UnLoadPage. The check boxes push their state back to TradeUtil
 * settings or to the holding list's follow flag.
 */
using COM.Interface;
using COM.TradeCore;
using EIRT.Controls.View;
using EntrustAll.ViewModel;
using Alnonex.Framework.H5Common;
using TORREBEX.WPF.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EntrustAll.View
{
    /// <summary>
    /// PgPreSell.xaml 的交互逻辑
    /// </summary>
    public partial class PgPreSell : Page,IUpdataUC
    {
        PreSellViewModel vm;
        KeyboardWizard keyboardWizard;
        public PgPreSell()
        {
            // InitContent reads DataContext right after this call; if it is not a
            // PreSellViewModel, vm stays null and InitContent throws at its first member access.
            InitializeComponent();
            this.InitContent();
        }

        private void UpdateTradeSetting()
        {
            txtCode.Code = TradeUtil.Instance.GetScCode();
            chkShowName.IsChecked = TradeUtil.Instance.ShowStockName();
        }

        private void TxtPrice_KeyDown(object sender, KeyEventArgs e)
        {
    
              if (e.Key == Key.Enter)
            {
                // Pressing Enter in the price box runs the same command with the same parameter as
                // clicking submit, and the amount box does the same below.
                btnSubmit.Command.Execute(btnSubmit.CommandParameter);
            }
        }
        private void InitContent()
        {
            vm = this.DataContext as PreSellViewModel;
            keyboardWizard = new KeyboardWizard(vm);
            btnSubmit.Command = vm.CmdSubmitLocal;
            cmbAccount.SetBinding(HsComboBox.ItemsSourceProperty, new System.Windows.Data.Binding("LstBdSeat"));
            cmbAccount.SelectedValuePath = "LstBdSeat";

          
            this.dgHold.ItemsSource = vm.VmHold.GrpData;
            // The check box is the inverse of IsFollow: checked means the holding list does not
            // follow, and the two handlers below keep that inversion.
            this.chkFollow.IsChecked = !vm.VmHold.IsFollow;
            this.chkShowName.Checked +=(e,a)=>TradeUtil.Instance.SetShowStockNameStatus("true");
            this.chkShowName.Unchecked += (e, a) => TradeUtil.Instance.SetShowStockNameStatus("false");
            this.chkFollow.Checked += (e, a) => { vm.VmHold.IsFollow = false; };
            this.chkFollow.Unchecked += (e, a) => { vm.VmHold.IsFollow = true; };
            this.Loaded += LoadBase;
            this.Unloaded += (e, a) => vm.UnLoadPage();
            // Each box reports its own name to the view model so its focus tracking matches the
            // field in use; F1 to F3 pass the same names with a true flag.
            this.txtCode.GotFocus += (e, a) => vm.SetFocus("txtStockCode");
            this.txtPrice.GotFocus +=(e,a) => vm.SetFocus("txtPrice");
            this.txtAmount.GotFocus +=(e,a) => vm.SetFocus("txtAmount");
            this.txtPrice.KeyDown += TxtPrice_KeyDown;
            this.ctrlPostion.InitListBox(this.txtPrice, this.txtAmount);
            this.txtAmount.KeyDown += (e, a) => { if (a.Key == Key.Enter) btnSubmit.Command.Execute(btnSubmit.CommandParameter); };

        }

        private void LoadBase(object sender, RoutedEventArgs e)
        {
            // Sub-controls get their view models only on Loaded, and UpdateDeal runs after they
            // are attached.
            this.ctrlPostion.DataContext = vm.VmPostion;
            this.ctrlTime.DataContext = vm.VmTimeTrust;
            this.ctrlTime.DataContext = vm.VmTimeTrust;
            vm.UpdateDeal();
        }

        public void Update()
        {
        }
        private void ShowKeyboardWizard(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F10)
            {
                e.Handled = true;
                this.vm.EnTrust();
            }
            else if (e.Key == Key.F9)
            {
                e.Handled = true;
                this.vm.ClearData();
            }
            else if (e.Key == Key.F1)
                this.vm.SetFocus("txtStockCode", true);
            else if (e.Key == Key.F2)
                this.vm.SetFocus("txtPrice", true);
            else if (e.Key == Key.F3)
                this.vm.SetFocus("txtAmount", true);
            else if (e.Key == Key.F11)
            {
                // F11 and F12 move focus to the price box and fill it with the current stock's up
                // or down price, converted to decimal.
                this.vm.SetFocus("txtPrice");
                this.txtPrice.Value = Convert.ToDecimal(this.vm.CurStock.UpPrice);
            }
            else if (e.Key == Key.F12)
            {
                this.vm.SetFocus("txtPrice");
                this.txtPrice.Value = Convert.ToDecimal(this.vm.CurStock.DownPrice);
            }
            else if (e.Key == Key.Right)
            {
            }
            else
            {
                // Keys not handled above go to seat keyboard handling when the account key set
                // holds the ctrlseat entry, and otherwise to the view model's account handler.
                if (Dict.Exist(EntrustAll.S.Mdl.DtAccount.GetAccountsKey(), Dict.Key.ctrlseat))
                {
                    keyboardWizard.SeatKeyboard(sender, e);
                }
                else
                {
                    vm.AccountKeyBoard(sender, e);
                }
            }
        }
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
        }

        private void dgHold_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            vm.BuyOrSellAll();
        }
    }
}
