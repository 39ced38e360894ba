/*
 * Sends donation models to the easypay API as JSON POST requests and reads back the payment
 * answer. Both public calls go through Post, which appends the resource name to Vars.ApiUrl: an
 * ApiUrl ending in "/2.0/" with "single" gives ".../2.0/single".
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using IxleTro.Globals;
using IxleTro.Models;
using Newtonsoft.Json;

namespace IxleTro
{
    /// <summary>
    /// The easypay API client. Each call answers null on any failure, since its callers only
    /// dismiss the HUD: an exception would leave the HUD up.
    /// </summary>
    public class Services
    {
        /// <summary>
        /// One HttpClient serves every Services instance and every call. The credential headers are
        /// added to each request message rather than to the client's defaults, so a change to Vars
        /// takes effect on the next request.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        public Task<DonativoResponseModel> AddSinglePayment(SinglePaymentModel payment)
        {
            return Post("single", payment);
        }

        public Task<DonativoResponseModel> AddFrequentPayment(FrequentPaymentModel payment)
        {
            return Post("frequent", payment);
        }

        async Task<DonativoResponseModel> Post(string resource, object payment)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, Vars.ApiUrl + resource)
                {
                    Content = new StringContent(JsonConvert.SerializeObject(payment), Encoding.UTF8, "application/json")
                };
                request.Headers.Add("AccountId", Vars.AccountId);
                request.Headers.Add("ApiKey", Vars.ApiKey);

                var response = await client.SendAsync(request);
                // An answer with a non-2xx status gives null without reading the body, so the
                // API's error details are dropped.
                if (!response.IsSuccessStatusCode)
                    return null;

                return JsonConvert.DeserializeObject<DonativoResponseModel>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
