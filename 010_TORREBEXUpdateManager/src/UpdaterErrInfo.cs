namespace TORREBEX.UpdateManager
{
    /// <summary>
    /// Failure codes start at 0x21; Success stays 0, so any nonzero value means the restart failed.
    /// </summary>
    public enum UpdaterErrInfo
    {
        Success = 0,
        NoError = Success,
        /// <summary>
        /// 参数不合法
        /// </summary>
        IlleagaParam = 0x21,
        PreFinishUpdate = IlleagaParam,
        /// <summary>
        /// 源文件目录找不到
        /// </summary>
        SourcePathNotFound=0x22,
        /// <summary>
        /// 复制文件失败
        /// </summary>
        CopyFilesError=0x23,
        FinishUpdate = CopyFilesError,
        /// <summary>
        /// 删除文件失败
        /// </summary>
        DeleteFilesError=0x24,
        DeleteSourcePath = DeleteFilesError,
        /// <summary>
        /// 启动进程失败
        /// </summary>
        ReStartError=0x25,
        /// <summary>
        /// 父进程程序不存在
        /// </summary>
        ParentAppfileNotExists=0x26,
        MainAppNotExists = ParentAppfileNotExists,
        /// <summary>
        /// 源文件不存在
        /// </summary>
        SourcePathNotExist = 0x27,
        /// <summary>
        /// 备份失败
        /// </summary>
        BackupFailure = 0x28,
    }
}
