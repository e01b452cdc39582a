// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): topic subscriptions are kept in
// memory; no message is ever delivered.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        static readonly HashSet<string> topics = new HashSet<string>();

        public static IEnumerable<string> SubscribedTopics { get { lock (topics) { return new List<string>(topics); } } }

        public static Task SubscribeAsync(string topic)
        {
            lock (topics)
            {
                topics.Add(topic);
            }
            return Task.CompletedTask;
        }
    }
}
