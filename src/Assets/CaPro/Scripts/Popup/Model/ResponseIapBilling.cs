/*
 * Carries a billing result: response code, gold added, item name and the new balance.
 */
namespace Assets.CaPro.Scripts.Popup.Model
{
    public class ResponseIapBilling
    {
        public int ResponseCode { get; set; }

        public long GoldAdd { get; set; }

        public string ItemName { get; set; }

        public long NewBalance { get; set; }
    }
}
