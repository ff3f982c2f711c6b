/*
 * Shows the LstPostion items of its data context in a list box built in code, one row per item
 * with title, price and amount, and copies a chosen row's price into a text box. Rows appear only
 * after SetContext sets the data context, and choosing a row fills the box only after InitListBox
 * has connected the two.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using COM.Model;

namespace EIRT.Controls.View
{
    /// <summary>
    /// The five sell and five buy levels (LstPostion of its data context, FiveStall rows); choosing a
    /// level puts its price into the page's price box.
    /// </summary>
    public class CtrlFivePostion : UserControl
    {
        private readonly ListBox lstPostion = new ListBox();

        public CtrlFivePostion()
        {
            lstPostion.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("LstPostion"));
            lstPostion.ItemTemplate = (DataTemplate)System.Windows.Markup.XamlReader.Parse(
                "<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'><StackPanel Orientation='Horizontal'>" +
                "<TextBlock Width='40' Text='{Binding Title}'/><TextBlock Width='70' Text='{Binding Price}'/><TextBlock Text='{Binding Amount}'/>" +
                "</StackPanel></DataTemplate>");
            Content = lstPostion;
        }

        public void SetContext(object context)
        {
            DataContext = context;
        }

        public void InitListBox(TextBox price, TextBox amount)
        {
            lstPostion.SelectionChanged += (s, e) =>
            {
                FiveStall stall = lstPostion.SelectedItem as FiveStall;
                // A cleared selection, or an item that is not a FiveStall, gives null and is
                // skipped; a read-only box keeps its text.
                if (stall != null && !price.IsReadOnly)
                    price.Text = stall.Price.ToString();
            };
        }
    }
}
