/*
 * Encodes a BasicMessage as a varint id, then a varint payload length, then the raw payload, and
 * decodes that layout back. Serialize sizes one array from the two varint encodings and copies the
 * three parts in order. Deserialize reads both varints, checks that the given range holds the
 * whole payload, and then copies the payload out. Inspect reuses Deserialize to render a message
 * as text.
 */
using System;
using ProtoSharp;
using ProtoSharp.Extensions;

namespace Dvm
{
	/// <summary>
	/// Custom serializer implementation for basic message.
	/// Each message is serialized to raw byte array series.
	/// 
	/// The layout of serialized data is .. |id|data length|data|.
	/// </summary>
	public class BasicMessageSerializer : ProtoCustomSerializer< BasicMessage >
	{
		/// <summary>
		/// New instance of this object is not needed.
		/// </summary>
		public static readonly BasicMessageSerializer Instance = new BasicMessageSerializer();

		#region implementation of ProtoSharp.ProtoCustomSerializer< BasicMessage >

		/// <summary>
		/// Serialize given basic message object into byte array.
		/// </summary>
		public override byte[] Serialize( BasicMessage value )
		{
			// Example: id 5 and a 3-byte payload each take one varint byte, so the result is 1 + 1
			// + 3 = 5 bytes.
			byte[] idData  = ProtoVarint.ToBytes( value.Id );
			byte[] lenData = ProtoVarint.ToBytes( value.Data.Length );

			byte[] data = new byte[ idData.Length + lenData.Length + value.Data.Length ];
			int start   = 0;

			Array.Copy( idData, 0, data, start, idData.Length );
			start += idData.Length;

			Array.Copy( lenData, 0, data, start, lenData.Length );
			start += lenData.Length;

			// For an empty payload the copy is skipped, and the result is just the two headers.
			if( value.Data.Length != 0 )
				Array.Copy( value.Data, 0, data, start, value.Data.Length );

			return data;
		}

		public override int Deserialize( out BasicMessage value, byte[] buffer, int start, int length )
		{
			// The minimum of 2 bytes matches two one-byte varints, which is the shortest possible
			// header.
			ProtoBufferRef.Check( buffer, start, length, 2 );

			uint id;
			int l = ProtoVarint.Read( out id, buffer, start, length );

			int dataLength;
			l += ProtoVarint.Read( out dataLength, buffer, start + l, length - l );

			// This second check covers the header size plus dataLength, so the copy below stays
			// inside the given range.
			ProtoBufferRef.Check( buffer, start, length, l + dataLength );

			// A zero length reuses ProtoZeroLengthByteArray.Value instead of allocating a new
			// empty array.
			if( dataLength > 0 )
			{
				byte[] data = new byte[ dataLength ];
				Array.Copy( buffer, start + l, data, 0, dataLength );
				l += dataLength;

				value = new BasicMessage( id, data );
			}
			else
				value = new BasicMessage( id, ProtoZeroLengthByteArray.Value );

			// Returns the bytes consumed, header plus payload, so a caller can step to whatever
			// follows.
			return l;
		}

		public override int Inspect( ProtoBufferRef metaData, ProtoBufferRef data, out string result )
		{
			BasicMessage msg;
			// metaData is not used here; only the data range is decoded.
			int l = Deserialize( out msg, data.Buffer, data.Start, data.Length );

			result = msg.ToString();
			return l;
		}

		#endregion
	}
}
