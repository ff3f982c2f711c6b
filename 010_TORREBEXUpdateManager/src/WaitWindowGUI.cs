/*
 * Shows a borderless, topmost waiting message, either as its own window centred on screen or
 * embedded to fill the owning WaitWindow's Parent control. Once shown it calls the owner's Start.
 * The owner then reports progress through SetMessage and finishes through Complete, and both pass
 * to the UI thread when called from another thread. When closing is allowed, the close picture
 * calls End and sets the result to Cancel, which FormClosed turns into a RollBack call on the
 * owner.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace TORREBEX.UpdateManager
{
    internal class WaitWindowGUI : Form
    {
        /// <summary>
        /// Owning WaitWindow. Its Parent selects top-level or embedded mode, and Start, End and
        /// RollBack are called on it.
        /// </summary>
        private WaitWindow _Parent;

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(IntPtr window, int index, int value);

        internal bool CanClose
        {
            get;
            set;
        }

        /// <summary>
        /// Hides Form.Text with a write-only setter, so any assignment to Text here, including the
        /// one in the constructor, sets the label rather than the caption.
        /// </summary>
        internal new string Text
        {
            set
            {
                dataText = value;
                SetText(dataText);
            }
        }

        private string dataText = "";

        public WaitWindowGUI(WaitWindow parent, bool canClose)
        {
            InitializeComponent();
            this._Parent = parent;

            this.Text = Properties.Resources.WaitingMsg;
            this.Opacity = 0.9;
            this.CanClose = canClose;

            if (!CanClose)
                Size = new System.Drawing.Size(Size.Width, Size.Height - 20);

            if (_Parent.Parent == null)
            {
                TopLevel = true;
                StartPosition = FormStartPosition.CenterScreen;
            }
            else
            {
                // TopLevel must be false before the form is added to another control's Controls,
                // because WinForms rejects a top-level form as a child.
                TopLevel = false;
                _Parent.Parent.Controls.Add(this);
                this.Dock = DockStyle.Fill;
                this.BringToFront();

                lblPrompt.Width = _Parent.Parent.Width - 34;

                hsPanelMain.BorderStyle = BorderStyle.None;
                hsPanelMain.BackColor = Color.WhiteSmoke;
            }

            hsPanelMain.Paint += new PaintEventHandler(hsPanel1_Paint);
        }

        private void hsPanel1_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder3D(e.Graphics, this.ClientRectangle, Border3DStyle.Raised);
        }


        private int minHeight = 37;
        /// <summary>
        /// GetHeight also replaces the label text with its line-wrapped form.
        /// </summary>
        internal void SetText(string data)
        {
            this.lblPrompt.Text = data;

            int height = GetHeight(data, 56, this.lblPrompt);
            height = height > minHeight ? height : minHeight;
        }

        private void lblPrompt_TextChanged(object sender, EventArgs e)
        {
        }

        private void lblPrompt_DoubleClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Start runs after the base OnShown has raised Shown, so the owner's work begins once the
        /// window is on screen.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            this.Cursor = Cursors.WaitCursor;
            _Parent.Start();
        }

        /// <summary>
        /// Invoke blocks the calling thread until the UI thread has applied the message. Refresh
        /// repaints immediately instead of waiting for the message loop.
        /// </summary>
        internal void SetMessage(string message)
        {
            if (this.InvokeRequired)
            {
                Action<string> set = new Action<string>(SetMessage);
                this.Invoke(set, message);
            }
            else
            {
                this.Text = null;
                this.Text = message;
                this.Refresh();
            }
        }

        /// <summary>
        /// For a modal form, setting DialogResult ends the dialog by itself. An embedded child is
        /// not modal, so it is closed explicitly.
        /// </summary>
        internal void Complete()
        {
            if (this.InvokeRequired)
            {
                Action set = new Action(Complete);
                this.Invoke(set);
            }
            else
            {
                DialogResult = DialogResult.OK;
                if (_Parent.Parent != null)
                    this.Close();
            }
        }

        /// <summary>
        /// Only the Cancel result set by the close picture leads to RollBack. Complete sets OK, so
        /// a normal finish skips it.
        /// </summary>
        private void WaitWindowGUI_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.Cancel)
            {
                _Parent.RollBack();
            }
        }

        private void WaitWindowGUI_Load(object sender, EventArgs e)
        {
            // user32 exists only on Windows; elsewhere (Mono on Linux) the call is skipped.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                SetWindowLong(this.Handle, -20, 0x80);
        }

        /// <summary>
        /// End is called before the result becomes Cancel, and the close that follows triggers
        /// RollBack through FormClosed.
        /// </summary>
        private void hsPicClose_Click(object sender, EventArgs e)
        {
            if (this.CanClose)
            {
                _Parent.End();
                DialogResult = DialogResult.Cancel;
                if (_Parent.Parent != null)
                    this.Close();
            }
        }

        private void hsPicClose_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void hsPicClose_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
        }
        /// <summary>
        /// 获取字符串长度 (中文 +2, 英文 +1)
        /// </summary>
        /// <param name="c">判断字符</param>
        /// <returns>返回整数</returns>
        internal int GetLength(char c)
        {
            // Characters from 0 to 255 count as one width unit. Every other UTF-16 unit, such as a
            // CJK character, counts as two.
            if (c >= 0x0000 && c <= 0x00ff)
                return 1;
            else
                return 2;
        }
        /// <summary>
        /// 计算控件在宽度为width时，字符串按宽度自动换行后的高度
        /// </summary>
        /// <param name="text">要判断的字符串</param>
        /// <param name="width">每行允许的字符宽度</param>
        /// <param name="ctrl">控件</param>
        /// <returns>字符串自动换行后的高度</returns>
        internal int GetHeight(string text, int width, Control ctrl)
        {
            if (text == null)
                return ctrl.Height;

            using (Graphics g = ctrl.CreateGraphics())
            {
                // 单个英文字符的高度
                string str1 = "a";
                float h1 = g.MeasureString(str1, ctrl.Font).Height;
                //以换行符为标示符来分割字符串
                string[] ss = text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
                if (ss.Length == 0)
                    return ctrl.Height;

                List<string> list = new List<string>();
                foreach (string s in ss)
                {
                    if (s == "")
                    {
                        list.Add(s);
                        continue;
                    }

                    float tmpW = 0;         //保持已有字符串长度    
                    int start = 0;          //从第几个字符开始截断
                    int end = -1;         //到第几个字符截断

                    // end is the last index already emitted. The loop stops once a piece ending at
                    // the line's final character has been added.
                    while (end < s.Length - 1)
                    {
                        for (int i = start; i < s.Length; i++)
                        {
                            char c = s[i];
                            tmpW += GetLength(c);

                            if (tmpW > width)
                            {
                                end = i - 1;
                                list.Add(s.Substring(start, end - start + 1));
                                start = i;
                                tmpW = 0;
                                break;
                            }
                            else if (i == s.Length - 1)
                            {
                                end = i;
                                list.Add(s.Substring(start, s.Length - start));
                            }
                        }
                    }
                }
                //使用\n重构字符串
                ctrl.Text = string.Join("\n", list);
                float tmpH = 0;
                foreach (string s in list)
                {
                    if (s == "")
                    {
                        tmpH += h1;
                        continue;
                    }
                    tmpH += g.MeasureString(s, ctrl.Font).Height;
                }
                // 进1取整
                return (int)Math.Ceiling(tmpH);
            }
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel hsPanelMain;
        private System.Windows.Forms.Panel hsPanelContent;
        internal System.Windows.Forms.PictureBox pbWait;
        internal System.Windows.Forms.Label lblPrompt;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaitWindowGUI));
            this.hsPanelMain = new System.Windows.Forms.Panel();
            this.hsPanelContent = new System.Windows.Forms.Panel();
            this.pbWait = new System.Windows.Forms.PictureBox();
            this.lblPrompt = new System.Windows.Forms.Label();
            this.hsPanelMain.SuspendLayout();
            this.hsPanelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbWait)).BeginInit();
            this.SuspendLayout();
            // 
            // hsPanelMain
            // 
            this.hsPanelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.hsPanelMain.Controls.Add(this.hsPanelContent);
            resources.ApplyResources(this.hsPanelMain, "hsPanelMain");
            this.hsPanelMain.Name = "hsPanelMain";
            // 
            // hsPanelContent
            // 
            this.hsPanelContent.Controls.Add(this.pbWait);
            this.hsPanelContent.Controls.Add(this.lblPrompt);
            resources.ApplyResources(this.hsPanelContent, "hsPanelContent");
            this.hsPanelContent.Name = "hsPanelContent";
            // 
            // pbWait
            // 
            resources.ApplyResources(this.pbWait, "pbWait");
            this.pbWait.BackColor = System.Drawing.Color.Transparent;
            this.pbWait.Name = "pbWait";
            this.pbWait.TabStop = false;
            // 
            // lblPrompt
            // 
            this.lblPrompt.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblPrompt, "lblPrompt");
            this.lblPrompt.ForeColor = System.Drawing.Color.Black;
            this.lblPrompt.Name = "lblPrompt";
            // 
            // WaitWindowGUI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ControlBox = false;
            this.Controls.Add(this.hsPanelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitWindowGUI";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WaitWindowGUI_FormClosed);
            this.Load += new System.EventHandler(this.WaitWindowGUI_Load);
            this.hsPanelMain.ResumeLayout(false);
            this.hsPanelContent.ResumeLayout(false);
            this.hsPanelContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbWait)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
