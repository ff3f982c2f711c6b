using System.Collections;
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Data;

namespace TORREBEX.WPF.Controls
{
    /// <summary>
    /// Text box of the trade pages; Code holds the exchange code the typed goods code belongs to.
    /// </summary>
    public class HsTextBox : TextBox
    {
        public string Code { get; set; }
    }

    public class HsComboBox : ComboBox
    {
    }

    public class HsCheckBox : CheckBox
    {
    }

    public class HsButton : Button
    {
    }

    /// <summary>
    /// Data grid that also shows rows held as dictionaries (Hashtable): one column a key.
    /// </summary>
    public class HsDataGrid : DataGrid
    {
        private bool keyColumns;

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (keyColumns)
                Columns.Clear();
            keyColumns = false;
            base.OnItemsSourceChanged(oldValue, newValue);
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            IDictionary row = Items.Count > 0 ? Items[0] as IDictionary : null;
            if (row == null || Columns.Count > 0)
                return;
            foreach (object key in row.Keys)
                Columns.Add(new DataGridTextColumn { Header = key, Binding = new Binding("[" + key + "]") });
            keyColumns = true;
        }

        protected override void OnAutoGeneratingColumn(DataGridAutoGeneratingColumnEventArgs e)
        {
            e.Cancel = Items.Count > 0 && Items[0] is IDictionary;
            base.OnAutoGeneratingColumn(e);
        }
    }

    public class HsListBox : ListBox
    {
    }

    /// <summary>
    /// Busy indicator: runs while it is visible.
    /// </summary>
    public class HsProgressRing : ProgressBar
    {
        public HsProgressRing()
        {
            IsIndeterminate = true;
            Width = 120;
            Height = 8;
        }
    }
}
