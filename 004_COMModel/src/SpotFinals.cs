namespace COM.Model
{
    /// <summary>
    /// 现货常量
    /// </summary>
    public class SpotFinals
    {
        #region 现货常量
        //买卖方向--买
        public const string buyWay = "1";

        //买卖方向--卖
        public const string sellWay = "2";
        #endregion
    }
}
