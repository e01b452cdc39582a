// The host's part: makes the scene's root objects with their components, as the Unity scene
// would, and runs the player on standard input. With --with-server, the server stand-in runs in
// this process too, on its default ports.
using System;
using System.Linq;
using BaseConnect;
using BaseNetWork;
using DorreRix;
using MiniGame;
using MyTween;
using StandIn.Server;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Start
{
    public static class Scene
    {
        static readonly string[] AudioSources = { "BackgroundSource", "EffectSource", "OtherSource", "FishSource", "JackpotSource", "UISource" };

        public static void Build()
        {
            // Stands in for the Unity scene: each root object is made and given its components in
            // code.
            new GameObject("EventSystem").AddComponent<EventSystem>();

            GameObject audio = new GameObject("AudioManager");
            // The source children exist before AudioManager is added to their parent.
            foreach (string source in AudioSources)
            {
                GameObject child = new GameObject(source);
                child.transform.SetParent(audio.transform);
                child.AddComponent<AudioSource>();
            }
            audio.AddComponent<AudioManager>();

            GameObject managers = new GameObject("GameManager");
            managers.AddComponent<MyConnector>();
            managers.AddComponent<MyNetworkManager>();
            managers.AddComponent<DorreRixCountTimeInGame>();
            managers.AddComponent<FirebaseManager>();
            managers.AddComponent<TweenManager>();
            managers.AddComponent<MiniGameManager>();

            // UIManager is added before ScreenManager, so its popup panel exists first. Screens
            // made by ScreenManager then go first among the siblings and sit below that popup
            // panel.
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<UIManager>();
            canvas.AddComponent<ScreenManager>();
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            ServerHost server = null;
            if (args.Contains("--with-server"))
            {
                // The web API port is read from the URL. The game server port is the text after
                // the colon in the host:port address.
                server = new ServerHost(new Uri(CONFIG.WEB_API_URL).Port, int.Parse(CONFIG.GAME_SERVER_ADDRESS.Split(':')[1]));
                server.Start();
            }
            Scene.Build();
            Player.Run(Console.In);
            // The server is stopped only once the player returns. Without the flag, server stays
            // null and nothing is stopped.
            server?.Stop();
        }
    }
}
