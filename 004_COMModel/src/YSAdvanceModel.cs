using System;
using TORREBEX.WPF.Core;

namespace COM.Model
{
    /// <summary>
    /// Bindable model holding a product code and buyer and seller account numbers as strings. There
    /// are no backing fields in this class. Each property is read and written through
    /// ViewModelBase's GetValue and SetValue, given a lambda that names that property.
    /// </summary>
    public class YSAdvanceModel : ViewModelBase
    {
        /// <summary>
        /// 商品代码
        /// </summary>
        public String ProdCode
        {
            get { return this.GetValue<string>(() => ProdCode); }
            // The same pattern is used by the two account properties below, so a new property
            // should follow it to behave alike.
            set { this.SetValue(() => ProdCode, value); }
        }

        /// <summary>
        /// 买方账号
        /// </summary>
        public String BuyerAccountNo
        {
            get { return this.GetValue<string>(() => BuyerAccountNo); }
            set { this.SetValue(() => BuyerAccountNo, value); }
        }

        /// <summary>
        /// 卖方账号
        /// </summary>
        public String SellerAccountNo
        {
            get { return this.GetValue<string>(() => SellerAccountNo); }
            set { this.SetValue(() => SellerAccountNo, value); }
        }
    }
}
