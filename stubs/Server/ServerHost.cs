// Stand-in for the game server and the web API: one host holding the in-memory state of both.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace StandIn.Server
{
    /// <summary>
    /// Each feature is a part of this class in its own file, registering its web endpoints with
    /// Web(...) and its game requests with On(...) from a Register method called below.
    /// </summary>
    public partial class ServerHost : IDisposable
    {
        /// <summary>Every handler runs inside this lock; tests may take it too.</summary>
        public readonly object Lock = new object();
        public int HttpPort { get; private set; }
        public int TcpPort { get; private set; }

        public readonly List<Account> Accounts = new List<Account>();
        /// <summary>Web session token (cookie value) to its account.</summary>
        public readonly Dictionary<string, Account> WebSessions = new Dictionary<string, Account>();
        public long StartBalance = 100000;

        int nextAccountId = 1001;
        long nextMailId = 1;

        public ServerHost(int httpPort = 0, int tcpPort = 0)
        {
            HttpPort = httpPort;
            TcpPort = tcpPort;
            RegisterConfig();
            RegisterLogin();
            RegisterLobby();
            RegisterMail();
            RegisterShop();
            RegisterProfile();
            RegisterHistory();
            RegisterRanking();
            RegisterGameConfig();
            RegisterEvents();
            RegisterMiniPoker();
            RegisterMiniSlot();
            RegisterRoom();
            RegisterRoomExtras();
        }

        public void Start()
        {
            StartGame();
            StartWeb();
        }

        public void Stop()
        {
            StopWeb();
            StopGame();
        }

        public void Dispose()
        {
            Stop();
        }

        public Account CreateAccount(string userName, string password)
        {
            lock (Lock)
            {
                Account account = new Account();
                account.AccountId = nextAccountId++;
                account.UserName = userName;
                account.Password = password;
                account.Balance = StartBalance;
                Accounts.Add(account);
                AddMail(account, "System", "Welcome", "Welcome to the game! Good luck and have fun.");
                return account;
            }
        }

        public Account FindAccount(string userName)
        {
            lock (Lock)
            {
                return Accounts.Find(a => a.UserName == userName);
            }
        }

        public Account FindAccount(int accountId)
        {
            lock (Lock)
            {
                return Accounts.Find(a => a.AccountId == accountId);
            }
        }

        public Mail AddMail(Account account, string sender, string header, string content)
        {
            lock (Lock)
            {
                Mail mail = new Mail();
                mail.MailId = nextMailId++;
                mail.SenderNickname = sender;
                mail.MailHeader = header;
                mail.MailContent = content;
                mail.SendTime = DateTime.Now;
                account.Mails.Insert(0, mail);
                return mail;
            }
        }

        public static string Json(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
