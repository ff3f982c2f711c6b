/*
 * Enumerations for chart display: sub-function modes, picture-count layouts, multi-picture
 * analysis layouts, and the source used when setting a window's background colour.
 */
namespace COM.Model
{
    //子功能号对应模式
    public enum MulteType
    {
        //多图
        MultePic,
        //多码
        MulteCode,
        //多周期
        MultePeriod
    }

    //图表类型
    public enum PICTURE_COUNT
    {
        /// <summary>
        /// Values run 1 to 6 as the picture counts themselves.
        /// </summary>
        PIC_ONE = 1,
        PIC_TWO = 2,
        PIC_TRE = 3,
        PIC_FOUR = 4,
        PIC_FIVE = 5,
        PIC_SIX = 6,
        /// <summary>
        /// PIC_NINE is 7, one past PIC_SIX, so its number does not equal its picture count.
        /// </summary>
        PIC_NINE = 7
    };

    //分析技术多图版面
    public enum AnalyseMultePic
    {
        //4图模式
        FOUR_PIC = 2,
        //9图模式
        NINE_PIC,
        //16图模式
        SIXTEEN_PIC
    }

    //设置Win背景色的时候的区分
    public enum StockChangSource
    {
        //行情            
        QUOTATION = 0,
        //分析
        ANALYSE   
    }
}
