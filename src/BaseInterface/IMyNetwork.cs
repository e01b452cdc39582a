/*
 * Declares a network contract: outgoing messages are a REQUEST_CODE plus a byte-keyed payload, and
 * a callback can be registered to run after connecting.
 */
using BaseNetWork;
using System;
using System.Collections.Generic;

namespace BaseInterface
{
    public interface IMyNetwork
    {
        void HandleConnect();
        void HandleDisconnect();
        void SendMsg(REQUEST_CODE requestCode, Dictionary<byte, object> msgData, bool sendReliable = false);
        void SetConnectCallback(Action afterConnect);
        bool IsConnecting();
        void ChangeConnectString(string connectString);
    }
}
