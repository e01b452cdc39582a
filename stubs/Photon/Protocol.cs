// Stand-in for the Photon .NET client library: wire format shared by PhotonPeer and the server stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon
{
    public class OperationRequest
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters;
    }

    /// <summary>
    /// A frame is a 4-byte big-endian length and that many bytes of message. A message starts with
    /// 1 (OperationRequest) or 2 (OperationResponse). Every value carries a type tag and reads back
    /// as the same boxed type it was written as.
    /// </summary>
    public static class Protocol
    {
        const byte KindRequest = 1, KindResponse = 2;
        const byte TNull = 0, TBool = 1, TByte = 2, TShort = 3, TInt = 4, TLong = 5, TFloat = 6,
            TDouble = 7, TString = 8, TIntArray = 9, TLongArray = 10, TStringArray = 11, TDictionary = 12;

        public static byte[] Serialize(object message)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms, Encoding.UTF8);
            if (message is OperationRequest req)
            {
                w.Write(KindRequest);
                w.Write(req.OperationCode);
                WriteValue(w, req.Parameters);
            }
            else if (message is OperationResponse res)
            {
                w.Write(KindResponse);
                w.Write(res.OperationCode);
                w.Write(res.ReturnCode);
                WriteValue(w, res.DebugMessage);
                WriteValue(w, res.Parameters);
            }
            else
            {
                throw new ArgumentException("not a message: " + message);
            }
            w.Flush();
            return ms.ToArray();
        }

        /// <summary>Returns an OperationRequest or an OperationResponse.</summary>
        public static object Deserialize(byte[] data)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(data), Encoding.UTF8);
            byte kind = r.ReadByte();
            if (kind == KindRequest)
            {
                OperationRequest req = new OperationRequest();
                req.OperationCode = r.ReadByte();
                req.Parameters = (Dictionary<byte, object>)ReadValue(r);
                return req;
            }
            if (kind == KindResponse)
            {
                OperationResponse res = new OperationResponse();
                res.OperationCode = r.ReadByte();
                res.ReturnCode = r.ReadInt16();
                res.DebugMessage = (string)ReadValue(r);
                res.Parameters = (Dictionary<byte, object>)ReadValue(r);
                return res;
            }
            throw new InvalidDataException("unknown message kind " + kind);
        }

        /// <summary>
        /// This length-prefixed framing is not Photon's wire protocol, so a real Photon server
        /// would not understand it.
        /// </summary>
        public static void WriteFrame(Stream stream, byte[] data)
        {
            byte[] frame = new byte[4 + data.Length];
            frame[0] = (byte)(data.Length >> 24);
            frame[1] = (byte)(data.Length >> 16);
            frame[2] = (byte)(data.Length >> 8);
            frame[3] = (byte)data.Length;
            Buffer.BlockCopy(data, 0, frame, 4, data.Length);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        /// <summary>Returns null when the stream ends before a whole frame.</summary>
        public static byte[] ReadFrame(Stream stream)
        {
            byte[] head = ReadExactly(stream, 4);
            if (head == null)
            {
                return null;
            }
            int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            return ReadExactly(stream, length);
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = stream.Read(buffer, done, count - done);
                if (n <= 0)
                {
                    return null;
                }
                done += n;
            }
            return buffer;
        }

        /// <summary>
        /// Only the types in this switch can be sent, and enums go as int. Photon's protocol also
        /// carries types such as byte[], object[] and Hashtable, which throw NotSupportedException
        /// here.
        /// </summary>
        static void WriteValue(BinaryWriter w, object value)
        {
            switch (value)
            {
                case null: w.Write(TNull); break;
                case bool v: w.Write(TBool); w.Write(v); break;
                case byte v: w.Write(TByte); w.Write(v); break;
                case short v: w.Write(TShort); w.Write(v); break;
                case int v: w.Write(TInt); w.Write(v); break;
                case long v: w.Write(TLong); w.Write(v); break;
                case float v: w.Write(TFloat); w.Write(v); break;
                case double v: w.Write(TDouble); w.Write(v); break;
                case string v: w.Write(TString); w.Write(v); break;
                case Enum v: w.Write(TInt); w.Write(Convert.ToInt32(v)); break;
                case int[] v:
                    w.Write(TIntArray); w.Write(v.Length);
                    foreach (int x in v)
                    {
                        w.Write(x);
                    }
                    break;
                case long[] v:
                    w.Write(TLongArray); w.Write(v.Length);
                    foreach (long x in v)
                    {
                        w.Write(x);
                    }
                    break;
                case string[] v:
                    w.Write(TStringArray); w.Write(v.Length);
                    foreach (string x in v)
                    {
                        WriteValue(w, x);
                    }
                    break;
                case Dictionary<byte, object> v:
                    w.Write(TDictionary); w.Write(v.Count);
                    foreach (KeyValuePair<byte, object> pair in v)
                    {
                        w.Write(pair.Key);
                        WriteValue(w, pair.Value);
                    }
                    break;
                default:
                    throw new NotSupportedException("cannot send a " + value.GetType());
            }
        }

        static object ReadValue(BinaryReader r)
        {
            byte tag = r.ReadByte();
            switch (tag)
            {
                case TNull: return null;
                case TBool: return r.ReadBoolean();
                case TByte: return r.ReadByte();
                case TShort: return r.ReadInt16();
                case TInt: return r.ReadInt32();
                case TLong: return r.ReadInt64();
                case TFloat: return r.ReadSingle();
                case TDouble: return r.ReadDouble();
                case TString: return r.ReadString();
                case TIntArray:
                {
                    int[] a = new int[r.ReadInt32()];
                    for (int i = 0; i < a.Length; i++)
                    {
                        a[i] = r.ReadInt32();
                    }
                    return a;
                }
                case TLongArray:
                {
                    long[] a = new long[r.ReadInt32()];
                    for (int i = 0; i < a.Length; i++)
                    {
                        a[i] = r.ReadInt64();
                    }
                    return a;
                }
                case TStringArray:
                {
                    string[] a = new string[r.ReadInt32()];
                    for (int i = 0; i < a.Length; i++)
                    {
                        a[i] = (string)ReadValue(r);
                    }
                    return a;
                }
                case TDictionary:
                {
                    int count = r.ReadInt32();
                    Dictionary<byte, object> d = new Dictionary<byte, object>(count);
                    for (int i = 0; i < count; i++)
                    {
                        byte key = r.ReadByte();
                        d[key] = ReadValue(r);
                    }
                    return d;
                }
                default:
                    throw new InvalidDataException("unknown value tag " + tag);
            }
        }
    }
}
