using System;
using System.Reflection;

namespace DorreRix
{
    #region Notify_Ingame
    /// <summary>
    /// Excluded from renaming; the property names are kept as they stand.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public class NotifyData
    {
        public NotifyData() { }

        /// <summary>
        /// Thời gian tạo ra message
        /// </summary>
        public DateTime CreateTime { get; private set; }

        /// <summary>
        /// Người thực hiện hành động
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// Loại thông báo
        /// </summary>
        public int NoticationType { get; set; }
        /// <summary>
        /// Lượng pha mua
        /// </summary>
        public long Reward { get; set; }
    }
    #endregion
}
