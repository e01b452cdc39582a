/*
 * Holds one chat line; each constructor fills one kind of line, and the fields it skips keep their
 * defaults.
 */
namespace DorreRix
{
    /// <summary>
    /// One line of a chat box: a player's message, or a server notice with its reward.
    /// </summary>
    public class ChatData
    {
        public string name;
        public string content;
        public bool isPlayer;
        public long rewardMoney;
        public NOTIFICATION_TYPE serverType;
        public CHAT_TYPE chatType;

        /// <summary>
        /// A player's or plain message: serverType keeps its default value and rewardMoney stays 0.
        /// </summary>
        public ChatData(string name, string content, bool isPlayer, CHAT_TYPE chatType)
        {
            this.name = name;
            this.content = content;
            this.isPlayer = isPlayer;
            this.chatType = chatType;
        }

        /// <summary>
        /// A notice with text; isPlayer stays false and rewardMoney stays 0.
        /// </summary>
        public ChatData(string name, string content, NOTIFICATION_TYPE serverType, CHAT_TYPE chatType)
        {
            this.name = name;
            this.content = content;
            this.serverType = serverType;
            this.chatType = chatType;
        }

        /// <summary>
        /// A reward notice; content stays null and isPlayer stays false.
        /// </summary>
        public ChatData(string name, long rewardMoney, NOTIFICATION_TYPE serverType, CHAT_TYPE chatType)
        {
            this.name = name;
            this.rewardMoney = rewardMoney;
            this.serverType = serverType;
            this.chatType = chatType;
        }
    }
}
