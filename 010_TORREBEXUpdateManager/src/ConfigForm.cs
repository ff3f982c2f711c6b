/*
 * Copies the owner's three settings into the boxes when constructed, and copies them back only in
 * btnOK_Click.
 */
using System;
using System.Windows.Forms;

namespace TORREBEX.UpdateManager
{
    /// <summary>
    /// Settings dialog of the ManagerForm. OK writes the program path, backup path and backup count
    /// (1 to 20) back to the owner and closes with DialogResult.OK; Cancel leaves the owner as it was.
    /// </summary>
    public class ConfigForm : Form
    {
        private ManagerForm owner;

        public ConfigForm(ManagerForm owner)
        {
            InitializeComponent();
            this.owner = owner;
            txtApplicationPath.Text = owner.ApplicationPath;
            txtBackupPath.Text = owner.BackupPath;
            // InitializeComponent has already set the range 1 to 20, and NumericUpDown throws
            // ArgumentOutOfRangeException for a value outside it, so the owner's BackupCount must
            // lie in that range.
            nudBackupCount.Value = owner.BackupCount;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Paths are only trimmed, not checked; an empty box writes an empty string.
            owner.ApplicationPath = txtApplicationPath.Text.Trim();
            owner.BackupPath = txtBackupPath.Text.Trim();
            owner.BackupCount = (int)nudBackupCount.Value;
            // Setting DialogResult closes the dialog when it is shown modally; Cancel closes
            // through its own DialogResult and the form's CancelButton without touching owner.
            DialogResult = DialogResult.OK;
        }

        private System.Windows.Forms.Label lblApplicationPath;
        private System.Windows.Forms.TextBox txtApplicationPath;
        private System.Windows.Forms.Label lblBackupPath;
        private System.Windows.Forms.TextBox txtBackupPath;
        private System.Windows.Forms.Label lblBackupCount;
        private System.Windows.Forms.NumericUpDown nudBackupCount;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.lblApplicationPath = new System.Windows.Forms.Label();
            this.txtApplicationPath = new System.Windows.Forms.TextBox();
            this.lblBackupPath = new System.Windows.Forms.Label();
            this.txtBackupPath = new System.Windows.Forms.TextBox();
            this.lblBackupCount = new System.Windows.Forms.Label();
            this.nudBackupCount = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudBackupCount)).BeginInit();
            this.SuspendLayout();
            // 
            // lblApplicationPath
            // 
            this.lblApplicationPath.Location = new System.Drawing.Point(12, 15);
            this.lblApplicationPath.Size = new System.Drawing.Size(80, 20);
            this.lblApplicationPath.Text = "程序路径";
            // 
            // txtApplicationPath
            // 
            this.txtApplicationPath.Location = new System.Drawing.Point(96, 12);
            this.txtApplicationPath.Size = new System.Drawing.Size(300, 21);
            this.txtApplicationPath.TabIndex = 0;
            // 
            // lblBackupPath
            // 
            this.lblBackupPath.Location = new System.Drawing.Point(12, 45);
            this.lblBackupPath.Size = new System.Drawing.Size(80, 20);
            this.lblBackupPath.Text = "备份路径";
            // 
            // txtBackupPath
            // 
            this.txtBackupPath.Location = new System.Drawing.Point(96, 42);
            this.txtBackupPath.Size = new System.Drawing.Size(300, 21);
            this.txtBackupPath.TabIndex = 1;
            // 
            // lblBackupCount
            // 
            this.lblBackupCount.Location = new System.Drawing.Point(12, 75);
            this.lblBackupCount.Size = new System.Drawing.Size(80, 20);
            this.lblBackupCount.Text = "备份数量";
            // 
            // nudBackupCount
            // 
            this.nudBackupCount.Location = new System.Drawing.Point(96, 72);
            this.nudBackupCount.Minimum = 1;
            this.nudBackupCount.Maximum = 20;
            this.nudBackupCount.Size = new System.Drawing.Size(80, 21);
            this.nudBackupCount.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(230, 108);
            this.btnOK.Size = new System.Drawing.Size(80, 25);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(316, 108);
            this.btnCancel.Size = new System.Drawing.Size(80, 25);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            // 
            // ConfigForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(410, 145);
            this.Controls.Add(this.lblApplicationPath);
            this.Controls.Add(this.txtApplicationPath);
            this.Controls.Add(this.lblBackupPath);
            this.Controls.Add(this.txtBackupPath);
            this.Controls.Add(this.lblBackupCount);
            this.Controls.Add(this.nudBackupCount);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "设置";
            ((System.ComponentModel.ISupportInitialize)(this.nudBackupCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
