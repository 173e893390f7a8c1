/*
 * Reads the varint values and framed messages that DataWriter writes into a byte range. Each
 * method moves offset forward and shrinks length by the bytes it consumed, then returns that
 * count. Callers can therefore chain reads and add up the returns.
 */
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 数据序列化工具
    /// </summary>
    class DataReader
	{
		/// <summary>
		/// 读取一个有符号整数（不定长）
		/// </summary>
		public int ReadInt32(out int value, byte[] buffer, ref int offset, ref int length)
		{
			uint val;
			var readLength = ProtoVarint.Read(out val, buffer, offset, length);
			// Undoes the zigzag encoding that DataWriter.WriteInt32 applies.
			value = ProtoVarint.DecodeZigZag(val);
			offset += readLength;
			length -= readLength;
			return readLength;
		}

		/// <summary>
		/// 读取一个无符号整数（不定长）
		/// </summary>
		public int ReadUInt32(out uint value, byte[] buffer, ref int offset, ref int length)
		{
			var readLength = ProtoVarint.Read(out value, buffer, offset, length);
			offset += readLength;
			length -= readLength;
			return readLength;
		}

		/// <summary>
		/// 读取一个无符号长整数（不定长）
		/// </summary>
		public int ReadUInt64(out ulong value, byte[] buffer, ref int offset, ref int length)
		{
			var readLength = ProtoVarint.Read(out value, buffer, offset, length);
			offset += readLength;
			length -= readLength;
			return readLength;
		}

		/// <summary>
		/// 读取一个消息
		/// </summary>
		internal int ReadMessage(out object message, byte[] buffer, ref int offset, ref int length, System.Func<uint, IProtoSerializer> getSerializer)
		{
			var result = 0;
			uint tag;
			result += ReadUInt32(out tag, buffer, ref offset, ref length);
			uint bodyLength;
			result += ReadUInt32(out bodyLength, buffer, ref offset, ref length);
			// A body longer than the bytes left is rejected before any serializer sees the buffer,
			// as is a length already driven below zero by earlier reads.
			if (length < 0 || bodyLength > (uint)length)
				throw new System.IO.InvalidDataException("message body length exceeds remaining buffer");
			var readLength = (int)bodyLength;
			var serializer = getSerializer(tag);
			// The serializer is chosen from the tag and given exactly the body's bytes. The
			// returned total covers tag, length and body.
			message = serializer.Deserialize(buffer, offset, readLength);
			result += readLength;
			offset += readLength;
			length -= readLength;
			return result;
		}
	}
}
