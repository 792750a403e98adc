/*
 * Json.NET request model for the buy-product action, whose product id and payload Bridge passes to
 * the purchase call.
 */
using Newtonsoft.Json;

namespace MobileWrapping
{
	public class PaymentResultModel
    {
		[JsonProperty("productId")]
		public string ProductId { get; set; }

		[JsonProperty("payload")]
		public string Payload { get; set; }


	}
    public class PaymentResultRequestModel
    {
        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("data")]
        public PaymentResultModel Data { get; set; }
    }
}
