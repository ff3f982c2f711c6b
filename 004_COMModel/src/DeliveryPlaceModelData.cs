/*
 * Holds a delivery place's name and codes as plain auto-properties, so setting them does not go
 * through the ViewModelBase GetValue/SetValue helpers.
 */
using TORREBEX.WPF.Core;

namespace COM.Model
{
   public class DeliveryPlaceModelData:ViewModelBase
    {
        public string deliveryPlaceName { get; set; }
        public string deliveryPlaceCode { get; set; }
        public string code { get; set; }
        
    }
}
