/*
 * Shapes the JSON body of a one-off donation. Json.NET writes the property names exactly as
 * declared, so their lower-case snake_case spelling is what the API receives. Customer is shared
 * with FrequentPaymentModel.
 */
namespace IxleTro.Models
{
    /// <summary>
    /// A Multibanco donation, as the easypay API's "single" resource takes it.
    /// </summary>
    public class SinglePaymentModel
    {
        public string type { get; set; }
        public string currency { get; set; }
        public string method { get; set; }
        public float value { get; set; }
        public Capture capture { get; set; }
        public Customer customer { get; set; }
    }

    public class Capture
    {
        public string capture_date { get; set; }
        public string descriptive { get; set; }
    }

    public class Customer
    {
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string fiscal_number { get; set; }
    }
}
