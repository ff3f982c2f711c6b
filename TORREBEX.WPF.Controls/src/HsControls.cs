using System.Windows.Controls;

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

    public class HsDataGrid : DataGrid
    {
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
