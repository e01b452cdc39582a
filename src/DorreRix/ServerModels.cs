using System.Reflection;

namespace DorreRix
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class GunConfigModel
    {
        public long BulletPrice { get; set; }
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class GunTakeJackpotPercentModel
    {
        public int GunId { get; set; }

        public double TakeJackpotPercent { get; set; }
    }

    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class FeatureStatusModel
    {
        public string FeatureName { get; set; }

        public int FeatureStatus { get; set; }
    }

    /// <summary>
    /// Keys of the request payloads that are not numbered by DataNumber.
    /// </summary>
    public enum MST_Stage_Key
    {
        MAIL_ID = 1,
    }

    /// <summary>
    /// Card values by face price, in the server's numbering.
    /// </summary>
    public enum CARD_AMOUNT_TYPE
    {
        NONE = 0,
        TYPE_1 = 1,
        TYPE_2 = 2,
        TYPE_3 = 3,
        TYPE_4 = 4,
        TYPE_5 = 5,
        TYPE_6 = 6,
        TYPE_7 = 7,
    }
}
