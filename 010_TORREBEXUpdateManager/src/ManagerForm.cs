/*
 * Lists the backup zip packages in a backup folder and lets the user restore one into the
 * application folder, delete some, or change the paths and backup count. InitPackageInfos fills
 * the list and keeps each zip's full path in the row's Tag, which the rollback and delete handlers
 * read back from the checked rows. Rollback extracts the chosen zip over applicationPath with
 * FastZip, which calls ConfirmOverwriteHandler before replacing a file that already exists. The
 * settings button shows ConfigForm with this form as its argument and, on OK, saves three values
 * through AppconfigManager and reloads the list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using System.Windows.Forms;

using ICSharpCode.SharpZipLib.Zip;
using System.Text.RegularExpressions;
using TORREBEX.Log;

namespace TORREBEX.UpdateManager
{
    public class ManagerForm : Form
    {
        internal IHsLogger log;
        /// <summary>
        /// Prefix for the method names passed to the log calls.
        /// </summary>
        private string module = "TORREBEX.UpdateManager.";

        private string applicationPath = string.Empty;
        internal string ApplicationPath
        {
            get { return applicationPath; }
            set { applicationPath = value; }
        }

        private string backupPath = string.Empty;
        internal string BackupPath
        {
            get { return backupPath; }
            set { backupPath = value; }
        }

        /// <summary>
        /// Appended after a dot when ConfirmOverwriteHandler renames a file it could not delete. If
        /// it is never set, null concatenates as empty and the new name ends in a dot.
        /// </summary>
        private string tempFileSuffix;
        public string TempFileSuffix
        {
            get { return tempFileSuffix; }
            set { tempFileSuffix = value; }
        }

        /// <summary>
        /// The setter clamps values to 1–20, so 0 becomes 1 and 25 becomes 20. Within this form it
        /// is only written back by SaveSettings.
        /// </summary>
        private int backupCount = 5;
        internal int BackupCount
        {
            get { return backupCount; }
            set
            {
                if (value > 20)
                    backupCount = 20;
                else if (value < 1)
                    backupCount = 1;
                else
                    backupCount = value;
            }
        }


        private enum OpenMode
        {
            ReadWrite = 2, ShareDenyNone = 0x40
        }
        private readonly IntPtr HFILE_ERROR = new IntPtr(-1);

        [DllImport("kernel32.dll", EntryPoint = "TryOpen")]
        private static extern IntPtr TryOpen(string fileName, int openMode);
        [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// InitializeComponent must run first because InitEnv fills lvwPackInfos, which it creates.
        /// </summary>
        public ManagerForm(IHsLogger log, string backupPath, string appPath, int backupCount)
        {
            InitializeComponent();
            InitEnv(log, backupPath, appPath, backupCount);
        }

        /// <summary>
        /// The list is loaded last, after the logger is stored, because InitPackageInfos logs when
        /// the folder is missing, is empty or holds misnamed files.
        /// </summary>
        private void InitEnv(IHsLogger log, string backupPath, string appPath, int backupCount)
        {
            ListViewSet();

            this.log = log;
            this.BackupCount = backupCount;
            applicationPath = appPath;

            log.SetIoLogLevel((HSLogLevel)(-99), false);
            this.backupPath = backupPath;
            InitPackageInfos(this.backupPath);
        }


        private void ListViewSet()
        {
            lvwPackInfos.View = View.Details;
        }

        /// <summary>
        /// Rebuilds the rows from scratch, so reloads after a delete or a settings change do not
        /// duplicate entries. Returns false when the folder is missing or has no files. It returns
        /// true even if every file was skipped as misnamed, which leaves the list empty. Only files
        /// directly in the folder are read.
        /// </summary>
        private bool InitPackageInfos(string backupPath)
        {
            string strLog = string.Empty;
            string metName = module + "ManagerForm.InitPackageInfos(string)";
            lvwPackInfos.Items.Clear();

            if (!Directory.Exists(backupPath))
            {
                strLog = "BackUp path not exists!";
                log.LogWarn(strLog, metName);
                return false;
            }

            string[] fileArray = Directory.GetFiles(backupPath);
            if (fileArray == null || fileArray.Length == 0)
            {
                strLog = "No backup file!";
                log.LogInfo(strLog, metName);
                return false;
            }

            foreach (string f in fileArray)
            {
                ListViewItem item;
                ListViewItem.ListViewSubItem subItem;
                FileInfo fileInfo = new FileInfo(f);

                if (!CheckBackupFile(fileInfo.Name))
                {
                    strLog = "BackUp file illegal!";
                    log.LogWarn(strLog, metName);
                    continue;
                }

                int firstPos = fileInfo.Name.IndexOf("_");
                int lastPos = fileInfo.Name.IndexOf("_", firstPos + 1);
                string version = fileInfo.Name.Substring(0, firstPos);
                string backupDate = fileInfo.Name.Substring(firstPos + 1, 10);
                string backupTime = fileInfo.Name.Substring(lastPos + 1, 6);

                item = new ListViewItem();
                item.Text = version;
                item.Tag = fileInfo.FullName;

                subItem = new ListViewItem.ListViewSubItem();
                subItem.Text = string.Format("{0} {1}:{2}:{3}", backupDate,
                    backupTime.Substring(0, 2),
                    backupTime.Substring(2, 2),
                    backupTime.Substring(4, 2));
                item.SubItems.Add(subItem);

                subItem = new ListViewItem.ListViewSubItem();
                subItem.Text = GetSizeDesc(fileInfo.Length);
                item.SubItems.Add(subItem);

                lvwPackInfos.Items.Add(item);
            }

            return true;
        }

        /// <summary>
        /// Divides by 1024 at each step and stops at GB. For example, 1023 gives "1023 B", 1536
        /// gives "1.50 KB" and 5242880 gives "5.00 MB". Two TiB stays in GB as "2048.00 GB".
        /// </summary>
        public string GetSizeDesc(long size)
        {
            if (size < 1024)
                return size.ToString() + " B";

            double M = 1024d;
            double msize = size / M;

            if (msize < M)
                return msize.ToString("0.00") + " KB";

            msize = msize / M;
            if (msize < M)
                return msize.ToString("0.00") + " MB";

            msize = msize / M;
            return msize.ToString("0.00") + " GB";
        }

        /// <summary>
        /// Accepts a name made of four dot-separated version parts, an underscore, a date shaped as
        /// 4-2-2 digits, an underscore, six digits and ".zip". Each version part has up to four
        /// digits, or five digits with the first one from 0 to 6. Only the digit shape is checked.
        /// The fixed offsets in InitPackageInfos depend on this shape.
        /// </summary>
        private bool CheckBackupFile(string fileName)
        {
            // "1.0.0.0_2011-11-22_121212.zip"
            string pattern = @"^(?:(?:[0-6]\d{4}|(\d{0,4}))\.){3}(?:[0-6]\d{4}|(\d{0,4}))_\d{4}-\d{2}-\d{2}_\d{6}\.zip$";
            Regex Reg = new Regex(pattern);
            bool b = Reg.IsMatch(fileName);
            return b;
        }

        /// <summary>
        /// Refuses zero or several checked rows, then asks for confirmation before extracting the
        /// checked row's zip.
        /// </summary>
        private void tsbtnRollback_Click(object sender, EventArgs e)
        {
            if (lvwPackInfos.CheckedItems.Count == 0)
            {
                MessageBox.Show("请选择需要回滚程序版本", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            else if (lvwPackInfos.CheckedItems.Count > 1)
            {
                MessageBox.Show("只支持回滚单个程序版本", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string strLog = string.Empty;
            string metName = module + "ManagerForm.tsbtnRollback_Click";
            strLog = "Begin rollback...";
            log.LogInfo(strLog, metName);

            ListViewItem Item = this.lvwPackInfos.CheckedItems[0];
            string zipFile = Item.Tag.ToString();
            string zipFileName = Path.GetFileName(zipFile);
            string mb = string.Format("将要回滚到版本{0}, 是否继续?", zipFileName);
            if (MessageBox.Show(mb, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                strLog = string.Format("Cancel rollback to version {0}", zipFileName);
                log.LogWarn(strLog, metName);
                return;
            }

            // With Overwrite.Prompt, FastZip asks ConfirmOverwriteHandler about each target file
            // that already exists. True lets it write the file, while false skips that file and
            // extraction continues. The final false gives extracted files the extraction time
            // rather than the zip entries' times.
            FastZip fastZip = new FastZip();
            try
            {
                fastZip.ExtractZip(zipFile, applicationPath, FastZip.Overwrite.Prompt, ConfirmOverwriteHandler,
                    "",
                    "",
                    false);
            }
            catch (Exception ex)
            {
                // Files written before the exception stay in the application folder. Nothing is
                // undone here.
                strLog = string.Format("RollBack to version {0} error! ({1})", zipFileName, ex.ToString());
                log.LogError(strLog, metName);
                MessageBox.Show(ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            strLog = string.Format("RollBack to version {0} success", zipFileName);
            log.LogInfo(strLog, metName);
            MessageBox.Show("回滚成功", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Deleting the existing file lets extraction write a fresh copy. If the delete fails, the
        /// file is moved to fileName.suffix, replacing any earlier file of that name, and true is
        /// returned so the new copy can take the original name. If the move also fails, the user is
        /// warned and false is returned, which keeps the old file and skips that entry.
        /// </summary>
        private bool ConfirmOverwriteHandler(string fileName)
        {
            string strLog = string.Empty;
            string metName = module + "ManagerForm.ConfirmOverwriteHandler(string)";
            if (File.Exists(fileName))
            {
                try
                {
                    File.Delete(fileName);
                }
                catch (Exception e)
                {
                    strLog = string.Format("Delete file {0} fail before overwrite! ({1})", fileName, e.ToString());
                    log.LogWarn(strLog, metName);

                    string newName = fileName + "." + tempFileSuffix;
                    try
                    {
                        File.Delete(newName);
                        File.Move(fileName, newName);
                        return true;
                    }
                    catch (Exception e1)
                    {
                        strLog = string.Format("尝试重命名文件 {0} 失败! ({1})", fileName, e1.ToString());
                        log.LogWarn(strLog, metName);
                    }

                    string mb1 = string.Format("还原文件{0}时出错, 请手动回滚该文件!\r\n详细信息请参看更新日志...", fileName);
                    MessageBox.Show(mb1, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Deletes each checked package in turn. The first failure shows the error and returns
        /// before the reload at the end, so rows for packages already deleted stay listed until the
        /// next reload.
        /// </summary>
        private void tsbtnDelete_Click(object sender, EventArgs e)
        {
            if (lvwPackInfos.CheckedItems.Count == 0)
            {
                MessageBox.Show("未选中任何版本", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (MessageBox.Show("确定要删除版本 ?", "Warning", MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Warning) == DialogResult.Cancel)
                return;

            string strLog = "Begin Delete backup files...";
            string metName = module + "ManagerForm.tsbtnDelete_Click";
            log.LogInfo(strLog, metName);

            foreach (ListViewItem item in this.lvwPackInfos.CheckedItems)
            {
                string file = item.Tag.ToString();
                try
                {
                    File.Delete(file);
                    strLog = string.Format("File {0} deleted!", file);
                    log.LogInfo(strLog, metName);
                }
                catch (Exception ex)
                {
                    strLog = string.Format("File {0} delete fail! ({1})", file, ex.ToString());
                    log.LogError(strLog, metName);
                    MessageBox.Show(strLog, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            strLog = "Delete Files Success";
            log.LogInfo(strLog, metName);

            MessageBox.Show("版本删除成功", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            InitPackageInfos(this.backupPath);
        }

        /// <summary>
        /// After OK, the current ApplicationPath, backupPath and BackupCount are stored and the
        /// list is reloaded from backupPath, which may now point to another folder.
        /// </summary>
        private void tsbtnSetting_Click(object sender, EventArgs e)
        {
            ConfigForm cForm = new ConfigForm(this);
            DialogResult ret = cForm.ShowDialog(this);

            if (ret == DialogResult.OK)
            {
                SaveSettings();
                InitPackageInfos(this.backupPath);
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void SaveSettings()
        {
            AppconfigManager.SetAppSetting("applicationPath", ApplicationPath);
            AppconfigManager.SetAppSetting("backupPath", this.backupPath);
            AppconfigManager.SetAppSetting("backupCount", BackupCount.ToString());
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListView lvwPackInfos;
        private System.Windows.Forms.ToolStrip tsOperation;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbtnRollback;
        private System.Windows.Forms.ToolStripButton tsbtnDelete;
        private System.Windows.Forms.ToolStripButton tsbtnSetting;
        private System.Windows.Forms.ColumnHeader colVersion;
        private System.Windows.Forms.ColumnHeader colDatetime;
        private System.Windows.Forms.ColumnHeader colSize;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts and sizes come from the form's resources. CheckBoxes on lvwPackInfos supplies the
        /// CheckedItems used by the handlers, and the three toolbar buttons and the exit button are
        /// wired to their click handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManagerForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnExit = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lvwPackInfos = new System.Windows.Forms.ListView();
            this.colVersion = new System.Windows.Forms.ColumnHeader();
            this.colDatetime = new System.Windows.Forms.ColumnHeader();
            this.colSize = new System.Windows.Forms.ColumnHeader();
            this.tsOperation = new System.Windows.Forms.ToolStrip();
            this.tsbtnRollback = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnSetting = new System.Windows.Forms.ToolStripButton();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tsOperation.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnExit);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.tsOperation);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lvwPackInfos);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lvwPackInfos
            // 
            this.lvwPackInfos.CheckBoxes = true;
            this.lvwPackInfos.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colVersion,
            this.colDatetime,
            this.colSize});
            resources.ApplyResources(this.lvwPackInfos, "lvwPackInfos");
            this.lvwPackInfos.FullRowSelect = true;
            this.lvwPackInfos.GridLines = true;
            this.lvwPackInfos.Name = "lvwPackInfos";
            this.lvwPackInfos.UseCompatibleStateImageBehavior = false;
            this.lvwPackInfos.View = System.Windows.Forms.View.Details;
            // 
            // colVersion
            // 
            resources.ApplyResources(this.colVersion, "colVersion");
            // 
            // colDatetime
            // 
            resources.ApplyResources(this.colDatetime, "colDatetime");
            // 
            // colSize
            // 
            resources.ApplyResources(this.colSize, "colSize");
            // 
            // tsOperation
            // 
            this.tsOperation.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnRollback,
            this.toolStripSeparator1,
            this.tsbtnDelete,
            this.toolStripSeparator2,
            this.tsbtnSetting});
            resources.ApplyResources(this.tsOperation, "tsOperation");
            this.tsOperation.Name = "tsOperation";
            // 
            // tsbtnRollback
            // 
            this.tsbtnRollback.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnRollback, "tsbtnRollback");
            this.tsbtnRollback.Name = "tsbtnRollback";
            this.tsbtnRollback.Click += new System.EventHandler(this.tsbtnRollback_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsbtnDelete
            // 
            this.tsbtnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnDelete, "tsbtnDelete");
            this.tsbtnDelete.Name = "tsbtnDelete";
            this.tsbtnDelete.Click += new System.EventHandler(this.tsbtnDelete_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // tsbtnSetting
            // 
            this.tsbtnSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnSetting, "tsbtnSetting");
            this.tsbtnSetting.Name = "tsbtnSetting";
            this.tsbtnSetting.Click += new System.EventHandler(this.tsbtnSetting_Click);
            // 
            // ManagerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManagerForm";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tsOperation.ResumeLayout(false);
            this.tsOperation.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
