namespace IxleTro.Models
{
    /// <summary>
    /// The easypay API's answer to a payment; value is the amount the donor typed, set by the form.
    /// </summary>
    public class DonativoResponseModel
    {
        public PaymentMethod method { get; set; }
        public string value { get; set; }
    }

    public class PaymentMethod
    {
        public string type { get; set; }
        public string entity { get; set; }
        public string reference { get; set; }
    }
}
