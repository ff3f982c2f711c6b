using System.Data;
using System.Windows.Input;
using COM.TradeCore;
using EIRT.Controls.BizHelper;
using Microsoft.Win32;

namespace EntrustAll.ViewModel
{
    /// <summary>
    /// Information messages of the listing pages.
    /// </summary>
    static class MessageShow
    {
        public static void ShowInfo(string msg)
        {
            MsgHelper.ShowMsg(msg);
        }
    }

    /// <summary>
    /// Asks the user where to save an export; null when cancelled.
    /// </summary>
    class SelectSavePath
    {
        public string GetPath(string fileName)
        {
            SaveFileDialog dialog = new SaveFileDialog { FileName = fileName, Filter = "Excel|*.xls|All|*.*" };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }

    static class Help
    {
        public static bool DataTable2Excel(DataTable dt, string file, out string msg, string sheetName)
        {
            dt.TableName = sheetName;
            return ExcelHelper.DataTable2File(dt, file, out msg);
        }
    }

    /// <summary>
    /// Entrust choices kept between pages: whether the sell page takes its price from local data.
    /// </summary>
    static class SaveForEntrustData
    {
        public static bool sellPrice;
    }

    /// <summary>
    /// Seat keys of the pre-sell page, used when the account settings ask for them (ctrlseat):
    /// F5 to F8 choose the first four seats.
    /// </summary>
    class KeyboardWizard
    {
        private readonly HangEntrustViewModel vm;

        public KeyboardWizard(HangEntrustViewModel vm)
        {
            this.vm = vm;
        }

        public void SeatKeyboard(object sender, KeyEventArgs e)
        {
            int i = e.Key - Key.F5;
            if (i >= 0 && i < 4 && i < vm.LstBdSeat.Count)
            {
                vm.Master = vm.LstBdSeat[i];
                e.Handled = true;
            }
        }
    }
}

namespace EntrustAll.S.Mdl
{
    /// <summary>
    /// Name of the account settings in the trade key/value file.
    /// </summary>
    static class DtAccount
    {
        public static string GetAccountsKey()
        {
            return "Accounts";
        }
    }
}
