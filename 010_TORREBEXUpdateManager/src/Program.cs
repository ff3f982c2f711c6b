/*
 * Finishes an application update, or opens a management window when started with no arguments.
 * With arguments, FinishUpdate backs up the target folder as a zip (either the whole folder or
 * only the current copies of the files named in the update list). It then removes files queued for
 * later deletion, copies the staged source tree over the target, deletes the source tree and
 * relaunches the main program. All state is static: LoadSetting must fill the settings before Main
 * normalizes backupPath, and FinishUpdate must set mainAppFilename before Restart reads it. Long
 * steps run as workers through WaitWindow, which get their inputs from the WaitWindowEventArgs
 * argument list and report back through its Result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;

namespace TORREBEX.UpdateManager
{
    static class Program
    {
        #region global variables

        /// <summary>
        /// Single logger shared by every method here; Main may move its output folder to args[4]
        /// before the first update message is written.
        /// </summary>
        internal static Log.IHsLogger log = new Log.HsLogger(Log.HSLogType.RollFileLog);
        /// <summary>
        /// Prefix joined to each method name to form the source string passed with every log entry.
        /// </summary>
        internal static string module = "TORREBEX.UpdateManager.";
        /// <summary>
        /// Empty unless LoadSetting supplies a value; only handed to ManagerForm in the no-argument
        /// path.
        /// </summary>
        static string applicationPath = string.Empty;
        /// <summary>
        /// Folder for backup zips; relative by default, so Main resolves it against the application
        /// base directory and replaces it with the absolute full path.
        /// </summary>
        static string backupPath = "updatebackup";
        /// <summary>
        /// Default when the setting is absent; LoadSetting can replace it with any integer cast to
        /// BackupMode.
        /// </summary>
        static BackupMode backupMode = BackupMode.Full;
        /// <summary>
        /// Name of the XML update list expected inside the source folder; it drives the incremental
        /// backup and is deleted before the copy step.
        /// </summary>
        static string filelistFilename = "ucf_update_filelist.xml";
        /// <summary>
        /// Upper bound on the number of files kept in the backup folder; assign through BackupCount
        /// so the 1..20 clamp applies.
        /// </summary>
        static int backupCount = 5;
        /// <summary>
        /// Appended after a dot to a file that cannot be overwritten or deleted, so the file is
        /// renamed aside instead; the full backup also excludes files with this ending.
        /// </summary>
        static string tempFileSuffix = "C#UCF_TEMP";
        /// <summary>
        /// Set by FinishUpdate from args[3] and read by Restart, which launches this field rather
        /// than its own parameter.
        /// </summary>
        static string mainAppFilename;
        #endregion

        /// <summary>
        /// LoadSetting casts an integer to this type, so the declaration order gives Full = 0,
        /// Increment = 1 and None = 2. Any other integer matches neither backup branch in
        /// FinishUpdate and therefore behaves like None.
        /// </summary>
        enum BackupMode
        {
            Full,
            Increment,
            None
        }

        /// <summary>
        /// Clamps to the range 1..20, so 0 becomes 1, 50 becomes 20 and 7 is kept. BackUp compares
        /// the number of files in the backup folder against this value.
        /// </summary>
        internal static int BackupCount
        {
            get { return backupCount; }
            set
            {
                if (value > 20)
                {
                    backupCount = 20;
                    return;
                }

                if (value < 1)
                {
                    backupCount = 1;
                    return;
                }

                backupCount = value;
            }
        }

        /// <summary> 
        /// 应用程序的主跳转过程。 
        /// 在程序运行中，该过程执行的生命周期为：
        /// 1. 生成进度窗体，读取配置信息
        /// 2. 如有必要，拷贝文件内容到备份目录
        /// 3. 拷贝更新文件
        /// 4. 删除不需要的文件及目录
        /// 5. 重启程序
        /// </summary> 
        [STAThread]
        static int Main(string[] args)
        {
            // Registered before anything else runs, so a failed assembly load later in the run
            // (for example SharpZipLib when the backup worker starts) goes to the handler below.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            string method = module + "Program.Main()";
            string info = string.Empty;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Must run before the backupPath handling below, because the configuration may replace
            // the default relative path.
            LoadSetting();

            // A relative value such as "updatebackup" is placed under the application base
            // directory. The DirectoryInfo round trip then stores the absolute full path, which
            // later zip names and the dirfilter are built from.
            if (!Path.IsPathRooted(backupPath))
            {
                backupPath = AppDomain.CurrentDomain.BaseDirectory + "\\" + backupPath;
            }
            DirectoryInfo dir = new DirectoryInfo(backupPath);
            backupPath = dir.FullName;

            // The first argument, when present, selects the UI culture for the resource strings;
            // without arguments the culture defaults to zh-CN.
            string language = "zh-CN";
            if (args != null && args.Length > 0)
            {
                language = args[0];
            }
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(language);

            // The fifth argument is an optional log folder. Each '?' in it becomes a space,
            // following the same convention FinishUpdate applies to the other path arguments.
            if (args != null && args.Length > 4)
            {
                string logDir = args[4];
                logDir = logDir.Replace("?", " ");
                log.SetLogDir(logDir);
            }
            log.SetIoLogLevel(Log.HSLogLevel.All, false);

            // No arguments means interactive mode: the management form runs until it closes, the
            // exit code is 0, and FinishUpdate is never reached.
            if (args == null || args.Length == 0)
            {
                ManagerForm mf = new ManagerForm(log, backupPath, applicationPath, backupCount);
                mf.TempFileSuffix = tempFileSuffix;
                Application.Run(mf);
                return 0;
            }

            // Any argument selects update mode. FinishUpdate needs at least four arguments, so one
            // to three arguments set the culture and then end with the PreFinishUpdate code.
            info = Properties.Resources.infoRestart;
            log.LogInfo(info, method);
            int ret = FinishUpdate(args);
            if (ret == 0)
            {
                info = string.Format("{0} {1}", Properties.Resources.infoRestart, Properties.Resources.infoSuccess);
                log.LogInfo(info, method);
            }
            else
            {
                info = string.Format("{0} {1}", Properties.Resources.infoRestart, Properties.Resources.errFail);
                log.LogError(info, method);
            }

            Thread.Sleep(100);

            // Process exit code: 0 for success, otherwise the UpdaterErrInfo value returned by
            // FinishUpdate.
            return ret;
        }

        /// <summary>
        /// Answers every unresolved assembly the same way. When the NoHostPath setting is
        /// non-empty, it loads SharpZipLib from that folder whatever name was requested; when the
        /// setting is empty it returns null, so the load fails as usual.
        /// </summary>
        static System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, System.ResolveEventArgs args)
        {
            string noHostPath = AppconfigManager.GetAppSetting("NoHostPath", string.Empty);

            if (!string.IsNullOrEmpty(noHostPath))
            {
                return System.Reflection.Assembly.LoadFile(noHostPath + @"\ICSharpCode.SharpZipLib.dll");
            }

            return null;
        }

        /// <summary>
        /// Order matters. The backup runs before the copy so the zip holds the pre-update files.
        /// The update list is deleted before the copy so it is not carried into the target. The
        /// copy must succeed before the source tree is removed. Every path that does not return an
        /// error ends in Restart.
        /// </summary>
        static int FinishUpdate(string[] args)
        {
            string info = string.Empty;
            string method = module + "Program.FinishUpdate(string[])";

            //第0个参数，为界面语言
            //第1个参数，为源文件路径（更新后的文件路径）
            //第2个参数，为欲更新的目标程序所在的路径
            //第3个参数，为目标启动程序的主模块文件名

            if (args.Length < 4)
            {
                // Builds an error message that echoes every received argument, separated by
                // spaces, inside parentheses.
                info = string.Format("{0} (args.Length = {1}, args is: ", Properties.Resources.errParaCountIllegal, args.Length);
                foreach (string s in args)
                {
                    info += s;
                    info += " ";
                }
                info += ")";

                log.LogError(info, method);
                return (int)UpdaterErrInfo.PreFinishUpdate;
            }

            // Each '?' becomes a space and a trailing backslash is ensured. For example,
            // "C:\New?Files" becomes "C:\New Files\". This lets listFilename be built by plain
            // concatenation and makes the later equality test with destPath compare like forms.
            string sourcePath = args[1];
            sourcePath = sourcePath.Replace("?", " ");
            if (!sourcePath.EndsWith(@"\"))
            {
                sourcePath += @"\";
            }
            string destPath = args[2];
            destPath = destPath.Replace("?", " ");
            if (!destPath.EndsWith(@"\"))
            {
                destPath += @"\";
            }
            // Unlike the two folders, the main program path gets no trailing-backslash handling; a
            // relative name is checked against the current directory.
            mainAppFilename = args[3];
            mainAppFilename = mainAppFilename.Replace("?", " ");
            if (!File.Exists(mainAppFilename))
            {
                info = string.Format("{0}(AppFilename: {1})", Properties.Resources.errAppFileNotExists, mainAppFilename);
                log.LogError(info, method);
                MessageBox.Show(Properties.Resources.errAppFileNotExists, Properties.Resources.ShowError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return (int)UpdaterErrInfo.MainAppNotExists;
            }
            // The update list is looked for inside the staged source folder.
            string listFilename = sourcePath + filelistFilename;

            //如果设置标志，则需要拷贝目标路径中的文件作为备份
            if (backupMode == BackupMode.Increment)
            {
                //生成只有增量文件的目录
                string workingPath = sourcePath + "ucf_incbackup_temp";
                // Fills workingPath, a folder inside the source folder, with the current-directory
                // copies of the files named in the list. The zip therefore contains only the
                // versions that the update is about to replace.
                CloneUpdateFiles(listFilename, workingPath);

                //压缩备份文件
                string version = GetMainAppVersion(mainAppFilename);
                DateTime now = DateTime.Now;
                string zipFilename = string.Format(@"{0}\{1}_{2}.zip", backupPath, version, now.ToString("yyyy-MM-dd_HHmmss"));

                info = string.Format("{0} {1}{2}...", Properties.Resources.infoBegin, Properties.Resources.infoIncrement, Properties.Resources.infoBackup);
                log.LogInfo(info, method);
                // Empty filters zip everything in the working folder.
                BackUp(zipFilename, workingPath, string.Empty, string.Empty);

                //删除了原来的内容

                Thread.Sleep(500);
                try
                {
                    // The working folder is only a staging area for the zip; if it cannot be
                    // removed, a warning is logged and the update goes on.
                    Directory.Delete(workingPath, true);
                }
                catch (Exception e0)
                {
                    log.LogException(e0, module + "FinishUpdate(string[] args)", Log.HSLogLevel.Warn);
                }
                
                info = string.Format("{0}{1} {2}...", Properties.Resources.infoIncrement, Properties.Resources.infoBackup, "结束");
                log.LogInfo(info, method);
            }
            else if (backupMode == BackupMode.Full)
            {
                // A missing target folder only skips the full backup; the update itself continues.
                if (!Directory.Exists(destPath))
                {
                    info = string.Format("{0}", Properties.Resources.errDestpathNotExists);
                    log.LogWarn(info, method);
                }
                else
                {
                    //压缩备份文件
                    string version = GetMainAppVersion(mainAppFilename);
                    DateTime now = DateTime.Now;
                    string zipFilename = string.Format(@"{0}\{1}_{2}.zip", backupPath, version, now.ToString("yyyy-MM-dd_HHmmss"));
                    // This is a SharpZipLib name filter. The leading '-' marks the whole regular
                    // expression as an exclusion, so the backup leaves out names matching a digit
                    // followed by ".log", GlobalMapEx.dat, .pdb files, or files renamed aside with
                    // tempFileSuffix.
                    string filefilter = @"-\d\.log|GlobalMapEx\.dat|\.pdb|\." + tempFileSuffix;
                    DirectoryInfo sourcedi = new DirectoryInfo(sourcePath);
                    DirectoryInfo destdi = new DirectoryInfo(backupPath);
                    // Also an exclusion. It leaves out directories matching "Log", the backup
                    // folder name or the staged source folder name, so the backup does not hold
                    // earlier zips or the new files. Backslashes are doubled so the regular
                    // expression reads them literally.
                    string dirfilter = string.Format(@"-Log|{0}|{1}", destdi.Name, sourcedi.Name);
                    dirfilter = dirfilter.Replace(@"\", @"\\");
                    info = string.Format("{0} {1}...", Properties.Resources.infoBegin, Properties.Resources.infoBackup);
                    log.LogInfo(info, method);
                    BackUp(zipFilename, destPath, filefilter, dirfilter);
                    info = string.Format("{0} {1}...", Properties.Resources.infoBackup, "结束");
                    log.LogInfo(info, method);
                }
            }

            try
            {
                // The list sits in the source folder, so removing it here keeps CopyFiles from
                // copying it into the target. A failed delete is logged and the update continues.
                File.Delete(listFilename);
            }
            catch (Exception e0)
            {
                info = string.Format("{0} [{1}].", "Delete update file list failure!", e0.Message);
                log.LogError(info, method);
            }

            info = string.Format("{0} {1}...", Properties.Resources.infoBegin, Properties.Resources.logCleanLaterDeleteFiles);
            log.LogInfo(info, method);
            // A relative name, resolved against the process's current directory.
            string laterDeleteFilelist = "UCF_LaterDeleteFilelist.dat";
            DeleteLaterFilelist(laterDeleteFilelist);

            info = string.Format("{0} {1}...", Properties.Resources.logCleanLaterDeleteFiles, Properties.Resources.infoSuccess);
            log.LogInfo(info, method);

            // Three outcomes. A missing source logs an error but still restarts the program. Equal
            // source and target (an ordinal, case-sensitive string compare of the normalized
            // paths) skip both copy and delete. Otherwise the program copies, then deletes.
            if (!Directory.Exists(sourcePath))
            {
                info = string.Format("{0}", Properties.Resources.errSourcePathNotExists);
                log.LogError(info, method);
            }
            else if (sourcePath.Equals(destPath))
            {
                info = string.Format("{0}", Properties.Resources.errSourcePathEqualsDestPath);
                log.LogWarn(info, method);
            }
            else
            {
                //复制文件
                info = string.Format("{0} {1}...", Properties.Resources.infoBegin, Properties.Resources.infoCopy);
                log.LogInfo(info, method);

                WaitWindow ww = new WaitWindow();
                ww.LeastShowTime = 3000;
                // The order must match what Copy reads: index 0 is the source and index 1 is the
                // target.
                List<object> list = new List<object>();
                list.Add(sourcePath);
                list.Add(destPath);
                WaitWindowEventArgs wwea = new WaitWindowEventArgs(ww, list);
                string copying = string.Format("{0}",Properties.Resources.infoRestarting);
                ww.Show(Copy, copying, false, wwea);
                ww = null;
                // Copy sets Result before doing any work, so the cast has a value to read once
                // Show returns.
                int result = (int)wwea.Result;

                // On failure the source folder is kept and the main program is not restarted.
                if (result != (int)UpdaterErrInfo.NoError)
                {
                    info = string.Format("{0} {1}!", Properties.Resources.infoCopy, Properties.Resources.errFail);
                    log.LogError(info, method);
                    MessageBox.Show(info, Properties.Resources.ShowError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return (int)UpdaterErrInfo.FinishUpdate;
                }
                info = string.Format("{0} {1}.", Properties.Resources.infoCopy, Properties.Resources.infoSuccess);
                log.LogInfo(info, method);

                //删除已备份的原目录
                info = string.Format("{0} {1}...", Properties.Resources.infoBegin, Properties.Resources.infoDelete);
                log.LogInfo(info, method);
                // DeleteDirectory reports failure only when the user picks Abort in its dialog.
                if (!DeleteDirectory(sourcePath, true))
                {
                    info = string.Format("{0} {1}!", Properties.Resources.infoDelete, Properties.Resources.errFail);
                    log.LogError(info, method);
                    MessageBox.Show(info, Properties.Resources.ShowError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return (int)UpdaterErrInfo.DeleteSourcePath;
                }
                info = string.Format("{0} {1}.", Properties.Resources.infoDelete, Properties.Resources.infoSuccess);
                log.LogInfo(info, method);
            }
            //重启更新过的程序
            Restart(mainAppFilename);
            // Reached after Restart whether or not the copy ran and whatever the launch outcome,
            // since Restart itself always reports NoError.
            return (int)UpdaterErrInfo.NoError;
        }

        /// <summary>
        /// 压缩备份指定目录
        /// </summary>
        /// <param name="zipFilename">目标文件名</param>
        /// <param name="destPath">需要压缩的源路径</param>
        /// <param name="filefilter">跳过的文件，多个用'|'分开</param>
        /// <param name="dirfilter">跳过的目录，多个用'|'分开</param>
        /// <returns>完成结果代码</returns>
        static int BackUp(string zipFilename, string destPath, string filefilter, string dirfilter)
        {
            // Always returns NoError and FinishUpdate discards the value, so a failed backup never
            // stops the update; a failure shows up only in the log.
            string info = string.Empty;
            string method = module + "Program.BackUp(string , string , string , string)";

            FileInfo fi = new FileInfo(zipFilename);
            // The folder of the zip, which is the backup folder. It is created on demand here and
            // then used for pruning below.
            string path = fi.Directory.FullName;
            try
            {
                if (!Directory.Exists(path))
                {
                    info = string.Format("{0}{1}{2}, {3}...", Properties.Resources.logBackupPath, path,Properties.Resources.errNotExists, Properties.Resources.logCreatePath);
                    log.LogInfo(info, method);
                    Directory.CreateDirectory(path);
                }

                WaitWindow ww = new WaitWindow();
                // The order must match what the worker overload reads: zip name, folder to
                // compress, file filter, directory filter.
                List<object> list = new List<object>();
                list.Add(zipFilename);
                list.Add(destPath);
                list.Add(filefilter);
                list.Add(dirfilter);
                WaitWindowEventArgs wwea = new WaitWindowEventArgs(ww, list);
                string backuping = string.Format("{0}", Properties.Resources.infoBeingBackup);
                // Runs the worker overload below. Any failure is reported through wwea.Result, not
                // thrown; a worker that could not run (SharpZipLib missing) leaves no Result, and
                // the cast below fails into the catch.
                ww.Show(BackUp, backuping, false, wwea);
                ww = null;
                int result = (int)wwea.Result;

                // A worker failure is logged only as a warning, because the worker has already
                // logged the exception as an error.
                if (result == (int)UpdaterErrInfo.NoError)
                {
                    info = string.Format("{0} {1}.", Properties.Resources.infoBackup, Properties.Resources.infoSuccess);
                    log.LogInfo(info, method);
                }
                else
                {
                    info = string.Format("{0} {1}.", Properties.Resources.infoBackup, Properties.Resources.errFail);
                    log.LogWarn(info, method);
                }
            }
            catch (Exception e)
            {
                info = string.Format("{0}{1}! ({2})", Properties.Resources.infoBackup,Properties.Resources.errFail,e.ToString());
                log.LogError(info, method);
            }

            //备份之后清理备份文件
            if (Directory.Exists(path))
            {
                // Every file in the folder is counted, not only zips, and each call removes just
                // the single oldest file. With BackupCount 5, six files drop to five; seven files
                // drop only to six.
                string[] fs = Directory.GetFiles(path);
                if (fs.Length > BackupCount)
                {
                    info = string.Format("{0} {1}...", Properties.Resources.infoBegin, Properties.Resources.infoClean);
                    log.LogInfo(info, method);
                    try
                    {
                        CleanUpBackFiles(path);
                        info = string.Format("{0} {1}.", Properties.Resources.infoClean, Properties.Resources.infoSuccess);
                        log.LogInfo(info, method);
                    }
                    catch (Exception e)
                    {
                        info = string.Format("{0} {1}! (Catched Exception: {2})", Properties.Resources.infoClean, Properties.Resources.errFail,e.ToString());
                        log.LogInfo(info, method);
                    }
                }
            }

            return (int)UpdaterErrInfo.NoError;
        }

        /// <summary>
        /// Worker for WaitWindow. Result starts at NoError and becomes BackupFailure only if
        /// CreateZip throws. CreateZip recurses into subfolders (third argument true) and applies
        /// the two filters; empty filters include everything.
        /// </summary>
        static void BackUp(object arg)
        {
            WaitWindowEventArgs wwea = arg as WaitWindowEventArgs;
            List<object> paras = wwea.Arguments;
            wwea.Result = (int)UpdaterErrInfo.NoError;

            string zipFilename = paras[0] as string;
            string destPath = paras[1] as string;
            string filefilter = paras[2] as string;
            string dirfilter = paras[3] as string;
            ICSharpCode.SharpZipLib.Zip.FastZip fastZip = new ICSharpCode.SharpZipLib.Zip.FastZip();
            try
            {
                fastZip.CreateZip(zipFilename, destPath, true, filefilter, dirfilter);
            }
            catch (Exception e)
            {
                wwea.Result = (int)UpdaterErrInfo.BackupFailure;

                string method = module + "Program.BackUp(object)";
                string info = string.Format("{0} {1}! ({2})", Properties.Resources.infoBackup, Properties.Resources.errFail, e.Message);
                log.LogError(info, method);
            }

            fastZip = null;
            //发生异常时不要影响主要用途。
        }

        //保留最新的文件，清理最旧的文件
        static void CleanUpBackFiles(string backupPath)
        {
            // Chooses the file with the smallest creation time; on a tie the first one listed
            // wins. BackUp only calls this when the file count exceeds BackupCount, which is at
            // least 1, so at least two candidates exist.
            string[] fs = Directory.GetFiles(backupPath);

            string oldFilename = string.Empty;
            //获取创建时间最早的文件
            long minTicks = Int64.MaxValue;
            foreach (string f in fs)
            {
                long ticks = File.GetCreationTime(f).Ticks;
                if (ticks < minTicks)
                {
                    minTicks = ticks;
                    oldFilename = f;
                }
            }

            File.Delete(oldFilename);
        }

        /// <summary>
        /// Reads each child of the list's root element. For subpath "bin" and filename "a.dll", it
        /// copies "&lt;current directory&gt;\bin\a.dll" to "&lt;destPath&gt;\bin\a.dll" when the
        /// source file exists. Files that are new in the update are therefore skipped. A node
        /// without filename or subpath throws, and the catch ends the loop at that node.
        /// </summary>
        static void CloneUpdateFiles(string listFilename, string destPath)
        {
            // With no update list the working folder is not created.
            if (!File.Exists(listFilename)) return;

            // Clears leftovers from an earlier run first so they do not end up in this backup. A
            // failed delete is only logged, and any remaining old files stay in the folder.
            if (Directory.Exists(destPath))
            {
                try
                {
                    Directory.Delete(destPath,true);
                }
                catch(Exception e)
                {
                    log.LogException(e, module + "CloneUpdateFiles(string listFilename, string destPath)", Log.HSLogLevel.Warn);
                }
            }

            if (!Directory.Exists(destPath))
            {
                try
                {
                    Directory.CreateDirectory(destPath);
                }
                catch (Exception e)
                {
                    log.LogException(e, module + "CloneUpdateFiles(string listFilename, string destPath)", Log.HSLogLevel.Warn);
                    return;
                }
            }
            
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            try
            {
                doc.Load(listFilename);
                System.Xml.XmlNodeList nl = doc.DocumentElement.ChildNodes;

                foreach (System.Xml.XmlNode xn in nl)
                {
                    string filename = xn.Attributes["filename"].Value;
                    string subpath = xn.Attributes["subpath"].Value;
                    string status = xn.Attributes["status"]?.Value;

                    string subDestPath = string.Format("{0}\\{1}", destPath, subpath);
                    if (!Directory.Exists(subDestPath))
                    {
                        Directory.CreateDirectory(subDestPath);
                    }

                    string destFilename = string.Format("{0}\\{1}", subDestPath, filename);
                    string sourceFilename = string.Format("{0}\\{1}\\{2}", Environment.CurrentDirectory, subpath, filename);
                    if (File.Exists(sourceFilename))
                    {
                        File.Copy(sourceFilename, destFilename, true);
                    }
                }
            }
            catch (Exception e)
            {
                log.LogException(e, module + "CloneUpdateFiles(string listFilename, string destPath)", Log.HSLogLevel.Warn);
            }
        }

        /// <summary>
        /// 删除延时清理清单文件
        /// </summary>
        /// <param name="filelist"></param>
        static void DeleteLaterFilelist(string filelist)
        {
            if (!File.Exists(filelist)) return;

            // Each non-empty line, split on '\n', is taken as a path and handed to DeleteFile. The
            // list file itself is removed last.
            string alltext = System.IO.File.ReadAllText(filelist);
            string[] filenames = alltext.Split(new Char[] { '\n' });
            foreach (string filename in filenames)
            {
                if (!string.IsNullOrEmpty(filename))
                {
                    DeleteFile(filename);
                }
            }

            DeleteFile(filelist);
        }
        /// <summary>
        /// Clears the file attributes first so a read-only file can still be deleted. If the delete
        /// fails, it moves the file to "&lt;name&gt;.&lt;tempFileSuffix&gt;", for example
        /// "core.dll.C#UCF_TEMP". It deletes any existing file of that name first, because
        /// File.Move throws when the destination exists.
        /// </summary>
        private static void DeleteFile(string fileName)
        {
            string info = string.Empty;
            string method = module + "Program.DeleteFile(string)";

            if (File.Exists(fileName))
            {
                try
                {
                    SetNormalAttribute(fileName);
                    File.Delete(fileName);
                    info = string.Format("{0}《{1}》{2}", Properties.Resources.infoDeleteFile, fileName, Properties.Resources.infoSuccess);
                    log.LogInfo(info, method);
                }
                catch (Exception e)
                {
                    info = string.Format("{0}《{1}》{2} ({3})", Properties.Resources.infoDeleteFile,fileName, Properties.Resources.errFail, e.Message);
                    log.LogError(info, method);

                    //由于目标程序有可能正在运行中，系统的管理工具它的内容没有办法覆盖，我们可以先把它重命名。
                    string tempFilename = fileName + "." + tempFileSuffix;
                    try
                    {
                        File.Delete(tempFilename);
                        File.Move(fileName, tempFilename);
                    }
                    catch (Exception e0)
                    {
                        info = string.Format("{0}【{1}】{2}! ({3})", Properties.Resources.logRenameFile, fileName, Properties.Resources.errFail, e0.ToString());
                        log.LogWarn(info, method);
                    }
                }
            }
        }
        /// <summary>
        /// Worker run by WaitWindow with arguments (source, destination). Result is FinishUpdate
        /// when CopyFiles reports a failure or cancel, or throws.
        /// </summary>
        static void Copy(object arg)
        {
            WaitWindowEventArgs wwea = arg as WaitWindowEventArgs;
            List<object> paras = wwea.Arguments;
            wwea.Result = (int)UpdaterErrInfo.FinishUpdate;

            string src = paras[0] as string;
            string dest = paras[1] as string;

            if (CopyFiles(src, dest))
            {
                wwea.Result = (int)UpdaterErrInfo.NoError;
                return;
            }
            wwea.Result = (int)UpdaterErrInfo.FinishUpdate;           
        }
        /// <summary>
        /// Same as DeleteFile but without the rename fallback: a failure is only logged. CopyFiles
        /// uses it to clear files renamed aside by earlier runs.
        /// </summary>
        static void DeleteTempFile(string fileName)
        {
            string info = string.Empty;
            string method = module + "Program.DeleteTempFile(string)";

            if (File.Exists(fileName))
            {
                try
                {
                    SetNormalAttribute(fileName);
                    File.Delete(fileName);
                    info = string.Format("{0}《{1}》{2}", Properties.Resources.infoDeleteFile, fileName, Properties.Resources.infoSuccess);
                    log.LogInfo(info, method);
                }
                catch (Exception e)
                {
                    info = string.Format("{0}《{1}》{2} ({3})", Properties.Resources.infoDeleteFile, fileName, Properties.Resources.errFail, e.Message);
                    log.LogError(info, method);                 
                }
            }
        }
        /// <summary>
        /// Resets the attributes to Normal, dropping ReadOnly among others, because File.Copy with
        /// overwrite and File.Delete both throw on a read-only file. A missing file is skipped and
        /// a failure is only logged.
        /// </summary>
        static void SetNormalAttribute(string fileName)
        {
            string info = string.Empty;
            string method = module + "Program.SetNormalAttribute(string)";

            if (File.Exists(fileName))
            {
                try
                {
                    File.SetAttributes(fileName, FileAttributes.Normal);
                    info = string.Format("《{0}》{1} {2}", fileName, Properties.Resources.SetNormalAttribute, Properties.Resources.infoSuccess);
                    log.LogInfo(info, method);
                }
                catch (Exception e)
                {
                    info = string.Format("《{0}》{1} {2}", fileName, Properties.Resources.SetNormalAttribute, Properties.Resources.errFail, e.Message);
                    log.LogError(info, method);
                }
            }
        }
        /// <summary>
        /// Copies the files first and then recurses into each subfolder. The first false result
        /// (user Cancel, or a target folder that cannot be created) stops the walk and travels back
        /// up to Copy.
        /// </summary>
        static bool CopyFiles(string sourcePath, string destPath)
        {
            string info = string.Empty;
            string method = module + "Program.CopyFiles(string, string)";

            if (!Directory.Exists(destPath))
            {
                try
                {
                    Directory.CreateDirectory(destPath);
                }
                catch (Exception e)
                {
                    info = string.Format("{0} {1} {2} ({3})", Properties.Resources.logCreatePath, destPath, Properties.Resources.errFail, e.ToString());
                    log.LogError(info, method);
                    return false;
                }
            }
            if (!sourcePath.EndsWith(@"\"))
            {
                sourcePath += @"\";
            }
            if (!destPath.EndsWith(@"\"))
            {
                destPath += @"\";
            }

            //复制文件
            string[] files = Directory.GetFiles(sourcePath);
            if (files.Length > 0)
            {
                foreach (string file in files)
                {
                    string sourceFilename = file;
                    FileInfo fi = new FileInfo(sourceFilename);
                    string filename = fi.Name;
                    string destFilename = destPath + filename;

                    string tempFilename = destFilename + "." + tempFileSuffix;
                    // Removes a file left aside by an earlier run so that the rename in the retry
                    // loop below is not blocked by an existing target.
                    DeleteTempFile(tempFilename);

                    SetNormalAttribute(destFilename);
                    // The loop exits through the break after a successful copy. A failed copy
                    // renames the target aside and tries again. If that second copy also fails,
                    // the rename now fails because the temp name exists, and the user is asked
                    // Retry or Cancel; Cancel makes CopyFiles return false.
                    while (true)
                    {
                        try
                        {
                            File.Copy(sourceFilename, destFilename, true);
                            info = string.Format("{0}《{1}》{2}", Properties.Resources.infoCopyFile, filename, Properties.Resources.infoSuccess);
                            log.LogInfo(info, method);
                        }
                        catch (Exception e0)
                        {
                            info = string.Format("{0}《{1}》{2}, {3}... ({4})", Properties.Resources.infoCopyFile, filename, Properties.Resources.errFail, Properties.Resources.logRenameFile, e0.Message);
                            log.LogError(info, method);

                            //由于目标程序有可能正在运行中，系统的管理工具它的内容没有办法覆盖，我们可以先把它重命名。
                            try
                            {
                                File.Move(destFilename, tempFilename);
                                continue;
                            }
                            catch (Exception e)
                            {
                                info = string.Format("{0}《{1}》{2}... ({3})", Properties.Resources.logRenameFile, filename, Properties.Resources.errFail, e.Message);
                                log.LogError(info, method);
                            }

                            // The dialog shows the rename failure text.
                            if (MessageBox.Show(info, Properties.Resources.ShowWarning, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
                            {
                                info = string.Format("{0} {1}", Properties.Resources.infoUserSelect, Properties.Resources.infoRetry);
                                log.LogInfo(info, method);
                                continue;
                            }

                            info = string.Format("{0} {1}", Properties.Resources.infoUserSelect, Properties.Resources.infoCancel);
                            log.LogInfo(info, method);
                            return false;
                        }
                        break;
                    }
                }
            }


            //(2)如果为目录，则递归操作
            string[] subPaths = Directory.GetDirectories(sourcePath);
            if (subPaths.Length > 0)
            {
                foreach (string path in subPaths)
                {
                    string sourceFilename = path;
                    // Strips the source prefix to get the subfolder name. For example, with source
                    // "C:\src\" and subfolder "C:\src\bin", the name is "bin" and the target
                    // becomes "<destPath>bin".
                    string filename = path.Replace(sourcePath, "");
                    string destFilename = destPath + filename;
                    if (!CopyFiles(sourceFilename, destFilename))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 删除欲删除的文件
        /// </summary>
        /// <param name="files">文件清单</param>
        static bool DeleteFiles(string[] files)
        {
            string info = string.Empty;
            string method = module + "Program.DeleteFiles(string[] )";

            if (files == null || files.Length == 0)
            {
                return true;
            }

            foreach (string file in files)
            {
                FileInfo fi = new FileInfo(file);
                string filename = fi.Name;

                bool flag = true;
                while (true)
                {
                    try
                    {
                        if (flag)
                        {
                            flag = false;
                            string str = string.Format("发现需要删除的文件: \n\t{0}\n是否删除?", file);
                            DialogResult dialogres = MessageBox.Show(str, Properties.Resources.ShowWarning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                            if (dialogres == DialogResult.No)
                            {
                                break;
                            }
                        }

                        File.Delete(file);
                        info = string.Format("{0}《{1}》{2}", Properties.Resources.infoDeleteFile, filename, Properties.Resources.infoSuccess);
                        log.LogInfo(info, method);

                    }
                    catch (Exception e)
                    {
                        info = string.Format("{0}《{1}》{2} ({3})", Properties.Resources.infoDeleteFile, filename, Properties.Resources.errFail, e.Message);
                        log.LogError(info, method);

                        DialogResult res = MessageBox.Show(info, Properties.Resources.ShowWarning, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                        if (res == DialogResult.Retry)
                        {
                            info = string.Format("{0} {1}", Properties.Resources.infoUserSelect, Properties.Resources.infoRetry);
                            log.LogInfo(info, method);
                            continue;
                        }
                        else if (res == DialogResult.Cancel)
                        {
                            info = string.Format("{0} {1}", Properties.Resources.infoUserSelect, Properties.Resources.infoIgnore);
                            log.LogWarn(info, method);
                        }
                    }
                    break;
                }
            }

            return true;
        }


        /// <summary>
        /// A missing path counts as success. For each file that cannot be deleted, the user chooses
        /// Retry (try again), Ignore (leave the file) or Abort (return false at once). With recurse
        /// set, subfolders are handled first and the folder is then removed; a failure of that
        /// final removal, for example when ignored files remain, is only a warning and still
        /// returns true. Without recurse, only the top-level files are deleted.
        /// </summary>
        static bool DeleteDirectory(string path, bool recurse)
        {
            string info = string.Empty;
            string method = module + "Program.DeleteDirectory(string, bool)";

            if (!Directory.Exists(path))
            {
                return true;
            }

            string[] files = Directory.GetFiles(path);
            if (files.Length > 0)
            {
                foreach (string file in files)
                {
                    FileInfo fi = new FileInfo(file);
                    string filename = fi.Name;

                    while (true)
                    {
                        try
                        {
                            File.Delete(file);
                            info = string.Format("{0}《{1}》{2}", Properties.Resources.infoDeleteFile, filename, Properties.Resources.infoSuccess);
                            log.LogInfo(info, method);
                        }
                        catch (Exception e)
                        {
                            info = string.Format("{0}《{1}》{2} ({3})", Properties.Resources.infoDeleteFile, filename, Properties.Resources.errFail, e.Message);
                            log.LogError(info, method);

                            DialogResult res = MessageBox.Show(info, Properties.Resources.ShowWarning, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning);
                            if (res == DialogResult.Retry)
                            {
                                info = string.Format("{0} {1}", Properties.Resources.infoUserSelect, Properties.Resources.infoRetry);
                                log.LogInfo(info, method);
                                continue;
                            }
                            else if (res == DialogResult.Ignore)
                            {
                                info = string.Format("{0} {1}", Properties.Resources.infoUserSelect,Properties.Resources.infoIgnore);
                                log.LogInfo(info, method);
                                break;
                            }

                            info = string.Format("{0} {1}", Properties.Resources.infoUserSelect, Properties.Resources.infoAbort);
                            log.LogInfo(info, method);
                            return false;
                        }
                        break;
                    }
                }
            }

            //如果recurse
            if (recurse)
            {
                string[] subPaths = Directory.GetDirectories(path);
                if (subPaths.Length > 0)
                {
                    foreach (string subPath in subPaths)
                    {
                        // An Abort in any nested folder stops the whole walk and returns false to
                        // the caller.
                        if (!DeleteDirectory(subPath, true))
                        {
                            return false;
                        }
                    }
                }

                try
                {
                    Directory.Delete(path, true);
                }
                catch (Exception e)
                {
                    info = string.Format("{0}{1}! ({2})", Properties.Resources.infoDeleteDirectory, Properties.Resources.errFail, e.ToString());
                    log.LogWarn(info, method);
                }
            }

            return true;
        }

        #region 应用程序交互

        //重启应用程序
        static int Restart(string appFilename)
        {
            string info = string.Empty;
            string method = module + "Program.Restart(string)";

            //重启主程序
            info = string.Format("{0} {1}...", Properties.Resources.infoBegin, Properties.Resources.infoRestart);
            log.LogInfo(info, method);

            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(mainAppFilename);
                Process process = new Process();
                process.StartInfo = psi;
                if (process.Start())
                {
                    info = string.Format("{0} \"{1}\" {2}", Properties.Resources.infoRestart, appFilename, Properties.Resources.infoSuccess);
                    log.LogInfo(info, method);
                }
                else
                {
                    info = string.Format("{0} \"{1}\" {2}", Properties.Resources.infoRestart, appFilename, Properties.Resources.errFail);
                    log.LogError(info, method);    
                }
            }
            catch (Exception e)
            {
                info = string.Format("{0} \"{1}\" {2} ({3})", Properties.Resources.infoRestart, appFilename, Properties.Resources.errFail, e.ToString());
                log.LogInfo(info, method);
            }

            return (int)UpdaterErrInfo.NoError;
        }

        static string GetMainAppVersion(string appFilename)
        {
            string ver = "1.0.0.0";

            if (File.Exists(appFilename))
            {
                FileVersionInfo fVersionInfo = FileVersionInfo.GetVersionInfo(appFilename);
                if (fVersionInfo != null)
                {
                    if (!string.IsNullOrEmpty(fVersionInfo.FileVersion))
                    {
                        ver = fVersionInfo.FileVersion;
                    }
                }
            }

            return ver;
        }
        #endregion

        /// <summary>
        /// Each call passes the field's current value as the second argument of GetAppSetting.
        /// backupCount goes through the property, so the 1..20 clamp applies. backupMode is an
        /// unchecked integer cast, so a value outside 0..2 disables backup.
        /// </summary>
        static void LoadSetting()
        {
            //加载配置
            applicationPath = AppconfigManager.GetAppSetting("applicationPath", applicationPath);

            backupPath = AppconfigManager.GetAppSetting("backupPath", backupPath);

            BackupCount = AppconfigManager.GetAppSetting("backupCount", BackupCount);

            backupMode = (BackupMode)AppconfigManager.GetAppSetting("backupMode", (int)backupMode);
        }
    }
}
