/*
 * Wraps a delivery place name; ToString returns that name, so anything that formats the object as
 * text shows it directly.
 */
namespace COM.Model
{
    public class DeliveryPlaceModelShow
    {
        public string deliveryPlaceName { get; set; }

        public override string ToString()
        {
            return deliveryPlaceName;
        }
    }
}
