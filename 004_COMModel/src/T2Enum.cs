namespace COM.Model
{
    //委托参数类型
    public enum EntrustParaType
    {
        /// <summary>
        /// Price is 0 and Number is 1.
        /// </summary>
        Price = 0,
        Number,
    }
    //功能类型
    public enum FuncType
    {
        //本地功能
        Local,
        //本地URL
        LocalURL,
        //外部URL
        OutsideURL
    }
}
