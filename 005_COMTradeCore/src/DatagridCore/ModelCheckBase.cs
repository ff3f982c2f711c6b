/*
 * Base for grid rows with a check box state; IsChecked notifies listeners only when the value
 * actually changes.
 */
using TORREBEX.WPF.Core;

namespace COM.TradeCore.DatagridCore
{
    public class ModelCheckBase : ViewModelBase
    {
        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
    }
}
