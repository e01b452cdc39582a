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
                return Parameters.TryGetValue(parameterCode, out value) ? value : null;
            }
            set
            {
                Parameters[parameterCode] = value;
            }
        }
    }

    /// <summary>Events are not sent by the server stand-in; the type is the listener's.</summary>
    public class EventData
    {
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

        /// <summary>
        /// protocolType is ignored, so this stub always connects over TCP, whereas Photon also
        /// supports UDP.
        /// </summary>
        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            this.listener = listener;
        }

        /// <summary>
        /// applicationName is ignored here, whereas Photon sends it to the server while connecting.
        /// </summary>
        public bool Connect(string serverAddress, string applicationName)
        {
            int colon = serverAddress.LastIndexOf(':');
            int port;
            if (state != PeerStateValue.Disconnected || colon < 0 || !int.TryParse(serverAddress.Substring(colon + 1), out port))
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
                End(current, StatusCode.ExceptionOnConnect, e.Message);
                return;
            }
            lock (pending)
            {
                if (current.Closed)
                {
                    current.Client.Close();
                    return;
                }
                state = PeerStateValue.Connected;
                pending.Enqueue(() => listener.OnStatusChanged(StatusCode.Connect));
            }
            string error = null;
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
            catch (Exception e)
            {
                error = e.Message;
            }
            current.Client.Close();
            End(current, StatusCode.DisconnectByServer, error);
        }

        /// <summary>The link ended on its own: the listener hears why, unless Disconnect ended it first.</summary>
        void End(Link current, StatusCode status, string error)
        {
            lock (pending)
            {
                if (current.Closed)
                {
                    return;
                }
                current.Closed = true;
                state = PeerStateValue.Disconnected;
                if (error != null)
                {
                    pending.Enqueue(() => listener.DebugReturn(DebugLevel.ERROR, error));
                }
                pending.Enqueue(() => listener.OnStatusChanged(status));
            }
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
            lock (pending)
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
                pending.Enqueue(() => listener.OnStatusChanged(StatusCode.Disconnect));
            }
        }

        public void Service()
        {
            while (true)
            {
                Action next;
                lock (pending)
                {
                    if (pending.Count == 0)
                    {
                        return;
                    }
                    next = pending.Dequeue();
                }
                next();
            }
        }

        /// <summary>
        /// sendReliable is ignored, and the request is written to the socket at once on the
        /// caller's thread, whereas Photon queues operations and sends them when Service or
        /// SendOutgoingCommands runs.
        /// </summary>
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
