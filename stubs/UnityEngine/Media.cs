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
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip oneShot) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public sealed class Animator : Behaviour
    {
        readonly List<string> triggers = new List<string>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public string currentState { get; private set; }
        public bool isPlayingBack { get; private set; } = true;
        public float speed { get; set; } = 1f;
        public IList<string> firedTriggers { get { return triggers; } }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
            isPlayingBack = true;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            currentState = name;
        }

        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void StopPlayback() { isPlayingBack = false; }
        public void StartPlayback() { isPlayingBack = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
    }

    public sealed class ParticleSystem : Component
    {
        [Obsolete("loop property is deprecated. Use main.loop instead.", false)]
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Fetches a URL on a worker thread; a coroutine that yields it waits until it is done.</summary>
    [Obsolete("Use UnityWebRequest, a fully featured replacement which is more efficient and has additional features")]
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> request;
        string failure;

        public WWW(string url)
        {
            this.url = url;
            request = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(url);
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                    return await response.Content.ReadAsByteArrayAsync();
                }
                catch (Exception e)
                {
                    failure = e.Message;
                    return new byte[0];
                }
            });
        }

        public string url { get; private set; }
        public bool isDone { get { return request.IsCompleted; } }
        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone ? request.Result : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public override bool keepWaiting { get { return !isDone; } }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2) { name = url };
                LoadImageIntoTexture(t);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            texture.name = url;
            texture.LoadImage(bytes);
        }

        public void Dispose() { }
    }
}
