// Stand-in for the ProtoSharp runtime, written from its callers: hand-written serializers.
using System;
using System.Net;

namespace ProtoSharp.Extensions
{
    /// <summary>Base of hand-written serializers for one type.</summary>
    public abstract class ProtoCustomSerializer<T> : IProtoSerializer<T>
    {
        public abstract byte[] Serialize(T value);

        /// <summary>Reads a value from the range and returns the number of bytes consumed.</summary>
        public abstract int Deserialize(out T value, byte[] buffer, int start, int length);

        public virtual int Inspect(ProtoBufferRef metaData, ProtoBufferRef data, out string result)
        {
            int n = Deserialize(out T value, data.Buffer, data.Start, data.Length);
            result = value?.ToString();
            return n;
        }

        public T Deserialize(byte[] buffer, int start, int length)
        {
            Deserialize(out T value, buffer, start, length);
            return value;
        }

        public T Deserialize(byte[] buffer)
        {
            if (buffer == null) throw new ArgumentNullException(nameof(buffer));
            return Deserialize(buffer, 0, buffer.Length);
        }

        byte[] IProtoSerializer.Serialize(object message) => Serialize((T)message);
        object IProtoSerializer.Deserialize(byte[] buffer) => Deserialize(buffer);
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) => Deserialize(buffer, start, length);
    }

    /// <summary>One byte of DateTimeKind, then the ticks as a zigzag varint.</summary>
    public sealed class ProtoDateTimeSerializer : ProtoCustomSerializer<DateTime>
    {
        public static readonly ProtoDateTimeSerializer Instance = new ProtoDateTimeSerializer();

        public override byte[] Serialize(DateTime value)
        {
            byte[] ticks = ProtoVarint.ToBytes(ProtoVarint.EncodeZigZag64(value.Ticks));
            var result = new byte[1 + ticks.Length];
            result[0] = (byte)value.Kind;
            Array.Copy(ticks, 0, result, 1, ticks.Length);
            return result;
        }

        public override int Deserialize(out DateTime value, byte[] buffer, int start, int length)
        {
            ProtoBufferRef.Check(buffer, start, length, 2);
            var kind = (DateTimeKind)buffer[start];
            int n = ProtoVarint.Read(out ulong ticks, buffer, start + 1, length - 1);
            try
            {
                value = new DateTime(ProtoVarint.DecodeZigZag64(ticks), kind);
            }
            catch (ArgumentException e)
            {
                throw new ProtoMalformedException("Invalid DateTime: " + e.Message);
            }
            return 1 + n;
        }
    }

    /// <summary>The address bytes as they are (4 for IPv4, 16 for IPv6).</summary>
    public sealed class ProtoIPAddressSerializer : ProtoCustomSerializer<IPAddress>
    {
        public static readonly ProtoIPAddressSerializer Instance = new ProtoIPAddressSerializer();

        public override byte[] Serialize(IPAddress value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            return value.GetAddressBytes();
        }

        public override int Deserialize(out IPAddress value, byte[] buffer, int start, int length)
        {
            ProtoBufferRef.Check(buffer, start, length, 0);
            if (length != 4 && length != 16)
                throw new ProtoMalformedException($"An IP address takes 4 or 16 bytes, not {length}.");
            var bytes = new byte[length];
            Array.Copy(buffer, start, bytes, 0, length);
            value = new IPAddress(bytes);
            return length;
        }
    }
}
