/*
 * Builds a four-column keypad of digits, "00" and a point; each key is appended to Text and raised
 * through OnButtonClick, and a close key removes the pad.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TradeCore.Controls.CustomKeyBoard
{
    /// <summary>
    /// On-screen keypad: each key hands its text to OnButtonClick; the close key takes the pad off
    /// the panel that holds it.
    /// </summary>
    public class KeyBoard : UserControl
    {
        /// <summary>
        /// Raised after the key has already been appended to Text.
        /// </summary>
        public event EventHandler<string> OnButtonClick;

        /// <summary>
        /// Nothing in this class clears it.
        /// </summary>
        public string Text { get; set; }

        public KeyBoard()
        {
            // Twelve keys fill three rows of four; the close key starts a fourth row.
            UniformGrid grid = new UniformGrid { Columns = 4 };
            foreach (string key in new[] { "7", "8", "9", "0", "4", "5", "6", "00", "1", "2", "3", "." })
            {
                Button button = new Button { Content = key, Width = 32, Height = 26 };
                button.Click += (s, e) =>
                {
                    Text += key;
                    OnButtonClick?.Invoke(this, key);
                };
                grid.Children.Add(button);
            }
            Button close = new Button { Content = "×", Width = 32, Height = 26 };
            close.Click += (s, e) =>
            {
                // Only a Panel parent is handled; in any other container the close key does
                // nothing.
                Panel parent = Parent as Panel;
                if (parent != null)
                    parent.Children.Remove(this);
            };
            grid.Children.Add(close);
            Content = grid;
        }
    }
}
