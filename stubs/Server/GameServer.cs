// Stand-in for the game server: TCP sessions in the Photon stand-in's wire format, request routing and pushes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BaseNetWork;
using ExitGames.Client.Photon;

namespace StandIn.Server
{
    /// <summary>One client connection.</summary>
    public class Session
    {
        /// <summary>Set by a successful MST_CLIENT_LOGIN.</summary>
        public Account Account;
        /// <summary>0 while in the lobby.</summary>
        public int RoomId;
        internal TcpClient Client;
        internal Stream Stream;
        readonly object writeLock = new object();

        /// <summary>Drops the link, as a server does with a session it ends.</summary>
        public void Disconnect()
        {
            Client.Close();
        }

        internal void Write(byte[] message)
        {
            try
            {
                lock (writeLock)
                {
                    Protocol.WriteFrame(Stream, message);
                }
            }
            catch (Exception)
            {
                // A dead link is noticed and cleaned up by its read loop.
            }
        }
    }

    public partial class ServerHost
    {
        readonly Dictionary<REQUEST_CODE, Action<Session, Dictionary<byte, object>>> gameHandlers = new Dictionary<REQUEST_CODE, Action<Session, Dictionary<byte, object>>>();
        public readonly List<Session> Sessions = new List<Session>();
        TcpListener tcp;
        /// <summary>Exceptions thrown by handlers and the room timer, kept (under Lock) for the tests to see.</summary>
        public readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Registers the handler of a request code; it gets the request's parameters.</summary>
        public void On(REQUEST_CODE code, Action<Session, Dictionary<byte, object>> handler)
        {
            gameHandlers[code] = handler;
        }

        public void Send(Session session, RESPONSE_CODE code, params (byte Key, object Value)[] values)
        {
            session.Write(Message(code, values));
        }

        /// <summary>To every logged-in session.</summary>
        public void SendToAll(RESPONSE_CODE code, params (byte Key, object Value)[] values)
        {
            SendWhere(s => s.Account != null, code, values);
        }

        public void SendToRoom(int roomId, RESPONSE_CODE code, params (byte Key, object Value)[] values)
        {
            SendWhere(s => s.Account != null && s.RoomId == roomId, code, values);
        }

        public void SendToAccount(int accountId, RESPONSE_CODE code, params (byte Key, object Value)[] values)
        {
            SendWhere(s => s.Account != null && s.Account.AccountId == accountId, code, values);
        }

        void SendWhere(Predicate<Session> match, RESPONSE_CODE code, params (byte Key, object Value)[] values)
        {
            byte[] message = Message(code, values);
            lock (Lock)
            {
                foreach (Session session in Sessions)
                {
                    if (match(session))
                    {
                        session.Write(message);
                    }
                }
            }
        }

        /// <summary>
        /// Every balance change goes through here: it is logged for the play history and pushed to
        /// the account's sessions and to the players seated in its room.
        /// </summary>
        public long AddBalance(Account account, long amount, string description)
        {
            lock (Lock)
            {
                account.Balance += amount;
                account.PlayLog.Add(new AccountLog { Nickname = account.NickName, NewAccountBalance = account.Balance, ActionDescription = description, DateTime = DateTime.Now });
                Room room = Rooms.Find(r => r.Seats.Exists(s => s.Session.Account == account));
                SendWhere(s => s.Account != null && (s.Account.AccountId == account.AccountId || room != null && s.RoomId == room.RoomId),
                    RESPONSE_CODE.MST_SERVER_UPDATE_PLAYER_BALANCE, (1, account.AccountId), (2, account.Balance));
                return account.Balance;
            }
        }

        static byte[] Message(RESPONSE_CODE code, (byte Key, object Value)[] values)
        {
            OperationResponse response = new OperationResponse();
            response.OperationCode = (byte)RESPONSE_CODE.CTP_OPERATION_CODE;
            response[(byte)RESPONSE_CODE.CTP_TAG] = (int)code;
            foreach ((byte key, object value) in values)
            {
                response[key] = value;
            }
            return Protocol.Serialize(response);
        }

        void StartGame()
        {
            tcp = new TcpListener(IPAddress.Loopback, TcpPort);
            tcp.Start();
            TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
            TcpListener current = tcp;
            Thread thread = new Thread(() => AcceptLoop(current));
            thread.IsBackground = true;
            thread.Start();
            roomTimer = new Timer(state => Guarded(RoomTick), null, 250, 250);
        }

        void StopGame()
        {
            if (roomTimer != null)
            {
                roomTimer.Dispose();
                roomTimer = null;
            }
            if (tcp != null)
            {
                tcp.Stop();
                tcp = null;
            }
            lock (Lock)
            {
                foreach (Session session in Sessions)
                {
                    session.Client.Close();
                }
            }
        }

        void AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                client.NoDelay = true;
                Session session = new Session();
                session.Client = client;
                session.Stream = client.GetStream();
                lock (Lock)
                {
                    Sessions.Add(session);
                }
                Thread thread = new Thread(() => ReadLoop(session));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>Runs a handler or a timer tick under Lock; an exception it throws is logged and kept in Errors.</summary>
        bool Guarded(Action handler)
        {
            lock (Lock)
            {
                try
                {
                    handler();
                    return true;
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    Errors.Add(e);
                    return false;
                }
            }
        }

        void ReadLoop(Session session)
        {
            try
            {
                byte[] frame;
                while ((frame = Protocol.ReadFrame(session.Stream)) != null)
                {
                    OperationRequest request = Protocol.Deserialize(frame) as OperationRequest;
                    object tag;
                    Action<Session, Dictionary<byte, object>> handler;
                    if (request == null || request.OperationCode != (byte)REQUEST_CODE.REQUEST_CODE
                        || !request.Parameters.TryGetValue((byte)REQUEST_CODE.REQUEST_TAG, out tag) || !(tag is int)
                        || !gameHandlers.TryGetValue((REQUEST_CODE)(int)tag, out handler))
                    {
                        continue;
                    }
                    Guarded(() => handler(session, request.Parameters));
                }
            }
            catch (Exception)
            {
            }
            session.Client.Close();
            lock (Lock)
            {
                Sessions.Remove(session);
            }
        }
    }
}
