/*
 * Rebuilds length-prefixed message blocks from network chunks, which may split a block or join
 * several. ByteBuffer queues the received arrays without merging them and reads across their
 * boundaries, tracking how far into the first array it has consumed. MessageBlockBuffer reads a
 * varint size prefix and remembers it while the body is incomplete, then returns the body once
 * enough bytes have arrived. Callers push data with PushData and then drain with FetchMessages or
 * FetchMessage, repeating as more data comes in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ProtoSharp;

namespace Dvm
{
	/// <summary>
	/// Generic byte queue base class
	/// </summary>
	class ByteBuffer : IEnumerable< byte >
	{
		/// <summary>
		/// Push out data into buffer
		/// </summary>
		public void Add( byte[] data )
		{
			Debug.Assert( data != null );
			// The array is queued by reference, not copied.
			m_buffer.Enqueue( data );
		}

		/// <summary>
		/// Fetch out a byte
		/// </summary>
		public bool Fetch( out byte value )
		{
			// HasBytes is checked first because Fetch(int) returns null when too few bytes are
			// queued.
			if( HasBytes( 1 ) )
			{
				value = Fetch( 1 )[ 0 ];
				return true;
			}

			value = 0; // default value
			return false;
		}

		/// <summary>
		/// Fetch out a 32bit unsigned integer
		/// </summary>
		public bool Fetch( out uint value )
		{
			if( HasBytes( 4 ) )
			{
				// BitConverter decodes the four bytes in the machine's own byte order.
				value = BitConverter.ToUInt32( Fetch( 4 ), 0 );
				return true;
			}

			value = 0; // default value
			return false;
		}

		/// <summary>
		/// Fetch 'bytes' length of data as byte array
		/// </summary>
		public byte[] Fetch( int bytes )
		{
			Debug.Assert( bytes > 0 );
			// An empty queue gives null. A queue that holds too few bytes also ends in null
			// further down, without consuming anything.
			if( m_buffer.Count == 0 )
				return null;

			byte[] destination = new byte[ bytes ];
			int transferedBytes, fetched = 0;
			
			// Fetch the first one
			byte[] first = m_buffer.Peek();
			// Takes what the first array still has after m_passedBytes. The assert depends on a
			// fully read array having already been dequeued.
			fetched = Math.Min( first.Length - m_passedBytes, bytes );
			Debug.Assert( fetched > 0 );

			Array.Copy( first, m_passedBytes, destination, 0, fetched );
			// When the first array alone serves the request, the offset is advanced, and the array
			// is dropped once it is used up.
			if( fetched == destination.Length )
			{
				m_passedBytes += fetched;
				if( m_passedBytes == first.Length )
				{
					// Remove first buffer
					m_buffer.Dequeue();
					m_passedBytes = 0;
				}
				return destination;
			}

			// transferedBytes counts the arrays that were read. Starting at -1 makes the
			// already-copied first array index 0, which the loop skips.
			transferedBytes = -1;
			foreach( byte[] buffer in m_buffer )
			{
				if( ++transferedBytes == 0 )
					continue;

				int length = Math.Min( buffer.Length, destination.Length - fetched );
				Array.Copy( buffer, 0, destination, fetched, length );

				if( (fetched += length) == destination.Length )
				{
					// Example: the first array has 2 bytes left, the second has 5, and 4 are
					// requested. 2 bytes come from each array, transferedBytes is 1, only the
					// first array is dequeued, and m_passedBytes becomes 2. If the second array
					// had been used up, transferedBytes would rise to 2 and both arrays would go.
					if( length == buffer.Length )
					{
						transferedBytes++;
						m_passedBytes = 0;
					}
					else
						m_passedBytes = length;

					while( --transferedBytes >= 0 )
						m_buffer.Dequeue();
						
					return destination;
				}
			}

			return null;
		}

		/// <summary>
		/// Check whether it has requested data length or not
		/// </summary>
		public bool HasBytes( int bytes )
		{
			Debug.Assert( bytes > 0 );

			// Adding m_passedBytes accounts for the already-read part of the first array, because
			// the loop subtracts whole array lengths. Example: at offset 3 in a 5-byte array,
			// asking for 2 gives 5 - 5 = 0, so the result is true.
			bytes += m_passedBytes;
			foreach( byte[] buffer in m_buffer )
			{
				bytes -= buffer.Length;
				if( bytes <= 0 )
					return true;
			}

			return false;
		}

		#region IEnumerable< byte > implementation

		/// <summary>
		/// Fetch list of each stored messages in buffer of raw byte representation.
		/// </summary>
		public IEnumerator< byte > GetEnumerator()
		{
			// Enumeration starts at the unread offset of the first array and consumes nothing.
			int index = m_passedBytes;

			foreach( byte[] data in m_buffer )
			{
				for( ; index < data.Length; index++ )
					yield return data[ index ];

				index = 0;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{ return GetEnumerator(); }

		#endregion

		// Member variables
		private Queue< byte[] > m_buffer = new Queue< byte[] >();
		private int m_passedBytes; // Byte-offset of next fetch of first buffer
	}

	/// <summary>
	/// Error instance if malformed message block is received
	/// </summary>
	public class ZeroLengthMessageBlock : Error
	{
	}

	/// <summary>
	/// The class is for byte stream buffer of messages on network.
	/// Push out data into message buffer, Fetch messages based on message block size.
	/// </summary>
	public class MessageBlockBuffer
	{
		/// <summary>
		/// Push out data into buffer
		/// </summary>
		public void PushData( byte[] data )
		{
			Debug.Assert( data != null );
			m_buffer.Add( data );
		}

		/// <summary>
		/// Fetch list of messages in bytes.
		/// </summary>
		public IEnumerable< byte[] > FetchMessages()
		{
			byte[] message;
			while( null != (message = FetchMessage()) )
				yield return message;
		}

		/// <summary>
		/// Fetch a message in bytes. Unless accumulated message length is larger than
		/// the previous one, return null.
		/// </summary>
		public byte[] FetchMessage()
		{
			byte[] retval;

			// A nonzero m_pendingMessageSize means the prefix was handled on an earlier call, and
			// only the body is still awaited.
			if( m_pendingMessageSize == 0 )
			{
				// A result of zero or less means the queued bytes do not yet hold a complete
				// prefix, so there is nothing to return yet.
				int integer = ProtoVarint.SafeRead( out m_pendingMessageSize, m_buffer );
				if( integer <= 0 )
					return null;

				// Assert malformed size header
				if( m_pendingMessageSize == 0 )
					throw new ZeroLengthMessageBlock();

				// Assert size header which cannot be represented as block length
				if( m_pendingMessageSize > (uint)Int32.MaxValue )
				{
					// Resets the pending size so that the state again shows no prefix read, since
					// the header has not been skipped.
					m_pendingMessageSize = 0;
					throw new Error( "Message block size is out of range" );
				}

				// Skip size header
				m_buffer.Fetch( integer );
			}

			// Try to fetch pending message
			retval = FetchBuffer( (int)m_pendingMessageSize );
			// On null the size is kept, so the next call goes straight to fetching the body.
			if( retval != null )
				m_pendingMessageSize = 0; // Reset pending message size

			return retval;
		}

		#region Miscellaneous facilities

		/// <summary>
		/// Accessiory of fetching given size of message block
		/// </summary>
		private byte[] FetchBuffer( int messageSize )
		{
			Debug.Assert( messageSize > 0 );
			// Because the length is checked first, a null from Fetch is an unexpected state and is
			// reported as an Error.
			if( !m_buffer.HasBytes( messageSize ) )
				return null;

			byte[] result = m_buffer.Fetch( messageSize );
			if( result == null )
				throw new Error( "Fetching message block from byte buffer" );

			return result;
		}

		/// <summary>
		/// Generate message block size byte-prefix
		/// </summary>
		public static byte[] MessageSizeData( byte[] messageBlock )
		{ return ProtoVarint.ToBytes( messageBlock.Length ); }

		#endregion

		// Internal buffer to store streamed data on network
		private ByteBuffer m_buffer = new ByteBuffer();
		/// <summary>
		/// Zero means no size prefix is pending.
		/// </summary>
		private uint       m_pendingMessageSize;
	}
}
