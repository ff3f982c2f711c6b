/*
 * Groups two decimal fee values with an integer day count.
 */
namespace COM.Model
{
    public class SwapFeeMode
    {
        public decimal swapfee { get; set; }
        public decimal swapfeefixing { get; set; }
        public int swapday { get; set; }
    }
}
