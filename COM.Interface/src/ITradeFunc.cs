namespace COM.Interface
{
    /// <summary>
    /// A trade page's view model: the shell calls these when the page is shown, hidden or refreshed.
    /// </summary>
    public interface ITradeFunc
    {
        void LoadPage();
        void UnLoadPage();
        void Refresh();
    }

    /// <summary>
    /// Paged lists: whether more rows can be asked for, are still coming, and asking for them.
    /// </summary>
    public interface IExTradeFunc
    {
        bool CanGetMore();
        void GetMore();
        bool HasMore();
        bool IsMoreGetting();
    }

    /// <summary>
    /// Export of a list to a file; an empty file name lets the user pick one.
    /// </summary>
    public interface IExport2File
    {
        bool CanExport();
        bool Export2Excel(string file, out string result);
    }

    /// <summary>
    /// An export that names the list for its default file name.
    /// </summary>
    public interface IExport2FileWithName : IExport2File
    {
        string GetUseFor();
    }

    /// <summary>
    /// Double-click on a row, handed the row's item.
    /// </summary>
    public interface IDoubleClick
    {
    }

    /// <summary>
    /// A page refreshed by the shell when the trade settings change.
    /// </summary>
    public interface IUpdataUC
    {
    }
}
