namespace IxleTro.Models
{
    /// <summary>
    /// A direct-debit donation with its SDD mandate, as the easypay API's "frequent" resource
    /// takes it.
    /// </summary>
    public class FrequentPaymentModel
    {
        public string currency { get; set; }
        public string method { get; set; }
        public Customer customer { get; set; }
        public string key { get; set; }
        public float min_value { get; set; }
        public string frequency { get; set; }
        public string start_time { get; set; }
        public SddMandate sdd_mandate { get; set; }
    }

    public class SddMandate
    {
        public string key { get; set; }
        public string iban { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string account_holder { get; set; }
        public string country_code { get; set; }
    }
}
