// Stand-in for the Unity engine's media components (AudioSource, Animator, ParticleSystem) and
// WWW. Nothing is drawn or heard: each keeps its state (clip, volume, playing, animation state
// and triggers) for the game and the player's `show` to read.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] float m_Volume = 1f;

        public AudioClip clip { get; set; }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class Animator : Behaviour
    {
        readonly List<string> triggers = new List<string>();

        /// <summary>The state played last, or the trigger set last.</summary>
        public string currentState { get; private set; }
        public bool isPlayingBack { get; private set; } = true;
        public IList<string> firedTriggers { get { return triggers; } }

        public void Play(string stateName)
        {
            currentState = stateName;
            isPlayingBack = true;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            currentState = name;
        }

        public void StopPlayback() { isPlayingBack = false; }
    }

    public sealed class ParticleSystem : Component
    {
        [Obsolete("loop property is deprecated. Use main.loop instead.", false)]
        public bool loop { get; set; }
    }

    /// <summary>Fetches a URL on a worker thread; a coroutine that yields it waits until it is done.</summary>
    [Obsolete("Use UnityWebRequest, a fully featured replacement which is more efficient and has additional features")]
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> request;

        public WWW(string url)
        {
            this.url = url;
            request = Task.Run(async () =>
            {
                try
                {
                    return await client.GetByteArrayAsync(url);
                }
                catch (Exception)
                {
                    return new byte[0];
                }
            });
        }

        public string url { get; private set; }
        public override bool keepWaiting { get { return !request.IsCompleted; } }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            texture.name = url;
            texture.LoadImage(request.IsCompleted ? request.Result : new byte[0]);
        }

    }
}
