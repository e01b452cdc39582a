// Stand-in for the Photon .NET client library: a client peer over TCP using Protocol's wire format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol { Udp = 0, Tcp = 1 }

    public enum DebugLevel : byte { OFF = 0, ERROR = 1, WARNING = 2, INFO = 3, ALL = 5 }

    public enum StatusCode
    {
        Connect = 1024,
        Disconnect = 1025,
        Exception = 1026,
        ExceptionOnConnect = 1023,
        TimeoutDisconnect = 1040,
        DisconnectByServer = 1041
    }

    public enum PeerStateValue : byte { Disconnected = 0, Connecting = 1, Connected = 3, Disconnecting = 4 }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

        public object this[byte parameterCode]
        {
            get
            {
                object value;
                return Parameters != null && Parameters.TryGetValue(parameterCode, out value) ? value : null;
            }
            set
            {
                if (Parameters == null) Parameters = new Dictionary<byte, object>();
                Parameters[parameterCode] = value;
            }
        }
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

        public object this[byte key]
        {
            get
            {
                object value;
                return Parameters != null && Parameters.TryGetValue(key, out value) ? value : null;
            }
            set
            {
                if (Parameters == null) Parameters = new Dictionary<byte, object>();
                Parameters[key] = value;
            }
        }
    }

    /// <summary>
    /// Connects and reads on a background thread; everything that reaches the listener is queued
    /// and delivered by Service() on the caller's thread.
    /// </summary>
    public class PhotonPeer
    {
        readonly IPhotonPeerListener listener;
        readonly Queue<Action> pending = new Queue<Action>();
        readonly object writeLock = new object();
        Link link;
        volatile PeerStateValue state = PeerStateValue.Disconnected;

        class Link
        {
            public TcpClient Client;
            public Stream Stream;
            public volatile bool Closed;
        }

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            this.listener = listener;
        }

        public PeerStateValue PeerState { get { return state; } }

        public bool Connect(string serverAddress, string applicationName)
        {
            if (state != PeerStateValue.Disconnected)
            {
                return false;
            }
            int colon = serverAddress.LastIndexOf(':');
            int port;
            if (colon < 0 || !int.TryParse(serverAddress.Substring(colon + 1), out port))
            {
                return false;
            }
            string host = serverAddress.Substring(0, colon);
            Link current = new Link();
            link = current;
            state = PeerStateValue.Connecting;
            Thread thread = new Thread(() => Run(current, host, port));
            thread.IsBackground = true;
            thread.Start();
            return true;
        }

        void Run(Link current, string host, int port)
        {
            try
            {
                current.Client = new TcpClient();
                current.Client.NoDelay = true;
                current.Client.Connect(host, port);
                current.Stream = current.Client.GetStream();
            }
            catch (Exception e)
            {
                current.Client.Close();
                if (current.Closed) return;
                state = PeerStateValue.Disconnected;
                Enqueue(() => listener.DebugReturn(DebugLevel.ERROR, e.Message));
                Enqueue(() => listener.OnStatusChanged(StatusCode.ExceptionOnConnect));
                return;
            }
            if (current.Closed)
            {
                current.Client.Close();
                return;
            }
            state = PeerStateValue.Connected;
            Enqueue(() => listener.OnStatusChanged(StatusCode.Connect));
            try
            {
                byte[] frame;
                while ((frame = Protocol.ReadFrame(current.Stream)) != null)
                {
                    OperationResponse response = Protocol.Deserialize(frame) as OperationResponse;
                    if (response != null)
                    {
                        Enqueue(() => listener.OnOperationResponse(response));
                    }
                }
            }
            catch (Exception)
            {
            }
            current.Client.Close();
            if (current.Closed) return;
            current.Closed = true;
            state = PeerStateValue.Disconnected;
            Enqueue(() => listener.OnStatusChanged(StatusCode.DisconnectByServer));
        }

        void Enqueue(Action action)
        {
            lock (pending)
            {
                pending.Enqueue(action);
            }
        }

        public void Disconnect()
        {
            Link current = link;
            if (state == PeerStateValue.Disconnected || current == null || current.Closed)
            {
                return;
            }
            current.Closed = true;
            if (current.Client != null)
            {
                current.Client.Close();
            }
            state = PeerStateValue.Disconnected;
            Enqueue(() => listener.OnStatusChanged(StatusCode.Disconnect));
        }

        public void Service()
        {
            while (true)
            {
                Action next;
                lock (pending)
                {
                    if (pending.Count == 0) return;
                    next = pending.Dequeue();
                }
                next();
            }
        }

        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            Link current = link;
            if (state != PeerStateValue.Connected || current == null || current.Closed)
            {
                return false;
            }
            OperationRequest request = new OperationRequest();
            request.OperationCode = customOpCode;
            request.Parameters = customOpParameters ?? new Dictionary<byte, object>();
            byte[] data = Protocol.Serialize(request);
            try
            {
                lock (writeLock)
                {
                    Protocol.WriteFrame(current.Stream, data);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
