extern alias StandIn;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BaseNetWork;
using ExitGames.Client.Photon;
using StandIn::StandIn.Server;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts the scene as start/ does, against one server stand-in for the whole run,
    /// and drives the player with its commands.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        static readonly ServerHost server;
        static int accounts;

        static GameTest()
        {
            server = StartServer();
        }

        protected static ServerHost Server { get { return server; } }

        static ServerHost StartServer()
        {
            ServerHost host = new ServerHost();
            host.Start();
            Environment.SetEnvironmentVariable("GAME_WEB_API_URL", "http://127.0.0.1:" + host.HttpPort);
            Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", "127.0.0.1:" + host.TcpPort);
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs"));
            return host;
        }

        protected GameTest()
        {
            Player.Out = new StringWriter();
            Start();
        }

        /// <summary>The scene as start/ makes it, with nothing of an earlier test left.</summary>
        protected void Start()
        {
            Player.Reset();
            global::Start.Scene.Build();
        }

        /// <summary>Fails the test on an error the game logged or an exception a server handler threw.</summary>
        public virtual void Dispose()
        {
            string[] errors = Player.Errors.ToArray();
            Player.Reset();
            Exception[] serverErrors;
            lock (server.Lock)
            {
                serverErrors = server.Errors.ToArray();
                server.Errors.Clear();
            }
            Assert.Empty(errors);
            Assert.Empty(serverErrors);
        }

        /// <summary>Runs player commands and returns what they print.</summary>
        protected string Run(params string[] commands)
        {
            return string.Concat(commands.Select(Player.Execute));
        }

        /// <summary>Clicks a pager's next button the given number of times.</summary>
        protected void NextPage(string button, int times)
        {
            for (int i = 0; i < times; i++)
            {
                Run("click " + button);
            }
        }

        protected string Show(string path)
        {
            return Player.Show(path);
        }

        /// <summary>Runs frames until `show PATH` holds the text, or fails after the time-out.</summary>
        protected string WaitShown(string path, string text, float seconds = 5f)
        {
            Stopwatch clock = Stopwatch.StartNew();
            string shown = Show(path);
            while (!shown.Contains(text))
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "'" + text + "' not shown under " + path + ":\n" + shown);
                Player.Frame();
                shown = Show(path);
            }
            return shown;
        }

        /// <summary>Runs frames until `show PATH` no longer holds the text, or fails after the time-out.</summary>
        protected void WaitGone(string path, string text, float seconds = 5f)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (Show(path).Contains(text))
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "'" + text + "' still shown under " + path);
                Player.Frame();
            }
        }

        /// <summary>Runs frames until the condition holds, or fails after the time-out.</summary>
        protected static void WaitUntil(Func<bool> done, float seconds = 5f)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
                Player.Frame();
            }
        }

        /// <summary>Reads server state under the server's lock.</summary>
        protected static T Read<T>(Func<T> read)
        {
            lock (server.Lock)
            {
                return read();
            }
        }

        /// <summary>The server's English text of a localization key.</summary>
        protected static string Text(string key)
        {
            return server.Texts[key];
        }

        /// <summary>A reply of the game server, to hand to MyNetworkManager as if it came.</summary>
        protected static OperationResponse Reply(RESPONSE_CODE code, params (byte Key, object Value)[] values)
        {
            OperationResponse response = new OperationResponse { Parameters = new Dictionary<byte, object>() };
            response[(byte)RESPONSE_CODE.CTP_TAG] = (int)code;
            foreach ((byte key, object value) in values)
            {
                response[key] = value;
            }
            return response;
        }

        protected static string NewName()
        {
            return "p" + Environment.ProcessId % 10000 + "x" + ++accounts;
        }

        /// <summary>An account the server knows, with its nickname set.</summary>
        protected static Account NewAccount(string password = "secret1")
        {
            string name = NewName();
            Account account = server.CreateAccount(name, password);
            lock (server.Lock)
            {
                account.NickName = "N" + name;
            }
            return account;
        }

        /// <summary>Logs the account in through the login screen and waits for its lobby.</summary>
        protected void LoginToLobby(Account account, string password = "secret1")
        {
            WaitLoginScreen();
            Run("type Canvas/LoginPanel/LoginTab/NickNameInputField " + account.UserName,
                "type Canvas/LoginPanel/LoginTab/PassInputField " + password,
                "click Canvas/LoginPanel/LoginTab/btnLogin");
            WaitShown("Canvas/LobbyPanel/Info/textBalance", "\"");
            WaitShown("Canvas/LobbyPanel/btnMail", "textNumber");
        }

        protected void WaitLoginScreen()
        {
            WaitShown("Canvas/LoginPanel/version", "Last version");
        }

        protected const string Popup = "Canvas/PopupPanel/CommandPopup/content";
    }
}
