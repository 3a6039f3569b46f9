// Stand-ins for UNET's messages: MessageBase, NetworkWriter/NetworkReader, NetworkMessage, NetworkClient
// handlers and NetworkServer.SendToAll, as an in-process loopback: SendToAll serializes the message and
// hands it to the handlers every live NetworkClient registered for that message type. Without UNET's code
// weaver, MessageBase's default Serialize/Deserialize do the weaver's job: the public instance fields
// (string, bool, byte, short, int, long, float, double) in declaration order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class MessageBase
    {
        public virtual void Serialize(NetworkWriter writer)
        {
            foreach (FieldInfo f in Fields(GetType()))
                writer.WriteValue(f.FieldType, f.GetValue(this));
        }

        public virtual void Deserialize(NetworkReader reader)
        {
            foreach (FieldInfo f in Fields(GetType()))
                f.SetValue(this, reader.ReadValue(f.FieldType));
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            return type.GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => !f.IsInitOnly && !f.IsLiteral)
                .OrderBy(f => f.MetadataToken);
        }
    }

    public class NetworkWriter
    {
        private readonly MemoryStream m_Stream = new MemoryStream();
        private readonly BinaryWriter m_Writer;

        public NetworkWriter()
        {
            m_Writer = new BinaryWriter(m_Stream, Encoding.UTF8);
        }

        /// <summary>
        /// A null string comes back as null here, behind a presence flag, while UNET writes a
        /// length prefix and reads null back as an empty string.
        /// </summary>
        public void Write(string value) { m_Writer.Write(value != null); if (value != null) m_Writer.Write(value); }
        public void Write(bool value) { m_Writer.Write(value); }
        public void Write(byte value) { m_Writer.Write(value); }
        public void Write(short value) { m_Writer.Write(value); }
        public void Write(int value) { m_Writer.Write(value); }
        public void Write(long value) { m_Writer.Write(value); }
        public void Write(float value) { m_Writer.Write(value); }
        public void Write(double value) { m_Writer.Write(value); }

        public byte[] ToArray()
        {
            m_Writer.Flush();
            return m_Stream.ToArray();
        }

        internal void WriteValue(Type type, object value)
        {
            if (type == typeof(string)) Write((string)value);
            else if (type == typeof(bool)) Write((bool)value);
            else if (type == typeof(byte)) Write((byte)value);
            else if (type == typeof(short)) Write((short)value);
            else if (type == typeof(int)) Write((int)value);
            else if (type == typeof(long)) Write((long)value);
            else if (type == typeof(float)) Write((float)value);
            else if (type == typeof(double)) Write((double)value);
            else throw new NotSupportedException("UNET stand-in cannot serialize a field of type " + type);
        }
    }

    public class NetworkReader
    {
        private readonly BinaryReader m_Reader;

        public NetworkReader(byte[] buffer)
        {
            m_Reader = new BinaryReader(new MemoryStream(buffer), Encoding.UTF8);
        }

        public string ReadString() { return m_Reader.ReadBoolean() ? m_Reader.ReadString() : null; }
        public bool ReadBoolean() { return m_Reader.ReadBoolean(); }
        public byte ReadByte() { return m_Reader.ReadByte(); }
        public short ReadInt16() { return m_Reader.ReadInt16(); }
        public int ReadInt32() { return m_Reader.ReadInt32(); }
        public long ReadInt64() { return m_Reader.ReadInt64(); }
        public float ReadSingle() { return m_Reader.ReadSingle(); }
        public double ReadDouble() { return m_Reader.ReadDouble(); }

        internal object ReadValue(Type type)
        {
            if (type == typeof(string)) return ReadString();
            if (type == typeof(bool)) return ReadBoolean();
            if (type == typeof(byte)) return ReadByte();
            if (type == typeof(short)) return ReadInt16();
            if (type == typeof(int)) return ReadInt32();
            if (type == typeof(long)) return ReadInt64();
            if (type == typeof(float)) return ReadSingle();
            if (type == typeof(double)) return ReadDouble();
            throw new NotSupportedException("UNET stand-in cannot deserialize a field of type " + type);
        }
    }

    public class NetworkMessage
    {
        public NetworkReader reader;

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            var msg = new TMsg();
            msg.Deserialize(reader);
            return msg;
        }
    }

    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public class NetworkClient
    {
        private static readonly List<NetworkClient> s_Clients = new List<NetworkClient>();
        private readonly Dictionary<short, NetworkMessageDelegate> m_Handlers = new Dictionary<short, NetworkMessageDelegate>();

        public NetworkClient()
        {
            s_Clients.Add(this);
        }

        public static List<NetworkClient> allClients { get { return s_Clients; } }

        /// <summary>
        /// Any message type is stored here, overwriting an earlier handler, while UNET refuses to
        /// replace handlers for its reserved system message types.
        /// </summary>
        public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            m_Handlers[msgType] = handler;
        }

        public void Shutdown()
        {
            s_Clients.Remove(this);
        }

        internal void Receive(short msgType, byte[] data)
        {
            if (m_Handlers.TryGetValue(msgType, out NetworkMessageDelegate handler))
                handler(new NetworkMessage { reader = new NetworkReader(data) });
        }
    }

    public class NetworkServer
    {
        /// <summary>
        /// Delivery here is synchronous: every registered handler runs before SendToAll returns,
        /// while UNET sends over connections and handlers run later, when the messages arrive.
        /// </summary>
        public static bool SendToAll(short msgType, MessageBase msg)
        {
            var writer = new NetworkWriter();
            msg.Serialize(writer);
            byte[] data = writer.ToArray();
            foreach (NetworkClient client in NetworkClient.allClients.ToArray())
                client.Receive(msgType, data);
            return true;
        }
    }
}
