/*
 * Carries an order-creation result: status code, failure message and transaction id.
 */
namespace Assets.CaPro.Scripts.Popup.Model
{
    public class ResponseCreateOrderIap
    {
        public int StatusCode { get; set; }

        public string MessageFail { get; set; }
        
        public string TransId { get; set; }
    }
}
