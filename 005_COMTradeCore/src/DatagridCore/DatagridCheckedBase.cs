/*
 * Grid view model over a list of checkable rows. CmdSelect checks, unchecks or inverts every row,
 * and CmdSubmit sends through SingleTradeCore's ISendEntrust overload, which confirms and then
 * calls SendEntrust on a background task. The send flow answers are fixed here: confirmation and
 * result are shown, data is never cleared or refreshed, and SendEntrust reports failure until it
 * is overridden.
 */
using System.Collections.Generic;
using TORREBEX.WPF.Core;


namespace COM.TradeCore.DatagridCore
{
    public class DatagridCheckedBase<T> : ViewModelBase, ISendEntrust where T : ModelCheckBase
    {
        private List<T> lstData;
        public List<T> LstData
        {
            get { return lstData; }
            set
            {
                if (lstData == value)
                    return;
                lstData = value;
                OnPropertyChanged("LstData");
            }
        }

        private RelayCommand<int> cmdSelect;
        public RelayCommand<int> CmdSelect
        {
            get
            {
                if (cmdSelect == null)
                    cmdSelect = new RelayCommand<int>(SelectLst);
                return cmdSelect;
            }
        }

        private RelayCommand<object> cmdSubmit;
        public RelayCommand<object> CmdSubmit
        {
            get
            {
                if (cmdSubmit == null)
                    cmdSubmit = new RelayCommand<object>(SubmitEntrust);
                return cmdSubmit;
            }
        }

        /// <summary>
        /// The parameter selects the action: 1 checks all rows, 10 inverts each row and 0 unchecks
        /// all. Any other value, or a null or empty list, does nothing.
        /// </summary>
        private void SelectLst(int obj)
        {
            if (lstData == null || lstData.Count < 1)
                return;
            switch (obj)
            {
                case 1:
                    SelectAll();
                    break;
                case 10:
                    ReverseAll();
                    break;
                case 0:
                    ClearAll();
                    break;
            }
        }

        private void SelectAll()
        {
            if (CheckLst())
            {
                // Each row raises its own IsChecked notification only if its value changes.
                foreach (T model in lstData)
                    model.IsChecked = true;
            }
        }

        private void ReverseAll()
        {
            if (CheckLst())
            {
                foreach (T model in lstData)
                    model.IsChecked = !model.IsChecked;
            }
        }

        private void ClearAll()
        {
            if (CheckLst())
            {
                foreach (T model in lstData)
                    model.IsChecked = false;
            }
        }

        private void SubmitEntrust(object obj)
        {
            // Here this is known only as ISendEntrust, so no input checks run before the
            // confirmation.
            SingleTradeCore.SendSingleEntrust(this);
        }

        private bool CheckLst()
        {
            if (lstData == null || lstData.Count < 1)
                return false;
            return true;
        }

        public virtual string GetMsg()
        {
            return string.Empty;
        }

        public virtual bool SendEntrust(out string result)
        {
            result = string.Empty;
            return false;
        }

        public virtual void SetBusy(bool isBusy)
        {
        }

        public virtual string GetResultStr()
        {
            return string.Empty;
        }

        #region ISendEntrust 成员

        /// <summary>
        /// These interface members are not virtual, unlike GetMsg and SendEntrust above. Because
        /// IsShowMsg returns true, the GetMsg text is offered for confirmation before each send.
        /// </summary>
        public bool IsShowMsg()
        {
            return true;
        }

        public bool IsShowResult()
        {
            return true;
        }

        public bool IsClearData()
        {
            return false;
        }

        public void ClearData()
        {

        }
        public bool IsRefresh()
        {
            return false;
        }
        public void RefreshCurrent()
        {

        } 
        #endregion
    }
}
