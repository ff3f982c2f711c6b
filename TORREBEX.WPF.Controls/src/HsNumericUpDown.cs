using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TORREBEX.WPF.Controls
{
    /// <summary>
    /// Number box: Value is the text read as a decimal; the Up and Down keys add or take off the
    /// step held in ValueChangeSetting. Unless CanInputNull, an emptied box shows 0 on leaving it.
    /// </summary>
    public class HsNumericUpDown : TextBox
    {
        public string ValueChangeSetting { get; set; } = "1";

        public bool CanInputNull { get; set; }

        public decimal Value
        {
            get
            {
                decimal value;
                return decimal.TryParse(Text, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : 0m;
            }
            set { Text = value.ToString(CultureInfo.InvariantCulture); }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (IsReadOnly || (e.Key != Key.Up && e.Key != Key.Down))
                return;
            decimal step;
            if (!decimal.TryParse(ValueChangeSetting, NumberStyles.Number, CultureInfo.InvariantCulture, out step))
                step = 1m;
            decimal value = Value + (e.Key == Key.Up ? step : -step);
            Value = value < 0 ? 0 : value;
            e.Handled = true;
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            if (!CanInputNull && string.IsNullOrEmpty(Text))
                Value = 0;
        }
    }
}
