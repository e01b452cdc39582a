using Firebase.Messaging;
using UnityEngine;

namespace DorreRix
{
    /// <summary>
    /// Push messages: each account listens on its own topic.
    /// </summary>
    public class FirebaseManager : MonoBehaviour
    {
        public void InitUserTopic(int accountId)
        {
            FirebaseMessaging.SubscribeAsync("user_" + accountId);
        }
    }
}
