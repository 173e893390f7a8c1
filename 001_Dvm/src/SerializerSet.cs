/*
 * Maps message ids to serializers so that a BasicMessage payload can be turned back into a typed
 * Message. Calls that take an id look up the serializer in the dictionary filled by
 * RegisterSerializer. The generic calls skip the dictionary and go to ProtoSerializer<T> directly.
 * The TryDeserialize variants wrap these calls and return null when decoding fails with one of the
 * exceptions they catch.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ProtoSharp;

namespace Dvm
{
	/// <summary>
	/// Id based serializer set. Any registered serializer interface
	/// can be derived from this class for satisfying serialization 
	/// based on message id.
	/// </summary>
	public class SerializerSet
	{
		#region serializer

		/// <summary>
		/// This is an instance field, so each SerializerSet keeps its own registrations.
		/// </summary>
		Dictionary< uint, IProtoSerializer > s_serializerSet = new Dictionary< uint, IProtoSerializer >();

		/// <summary>
		/// The indexer throws KeyNotFoundException for an id that was never registered.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private IProtoSerializer GetSerializer( uint id )
		{ return s_serializerSet[ id ]; }

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private IProtoSerializer< T > GetSerializer< T >( uint id )
		{ return (IProtoSerializer< T >)s_serializerSet[ id ]; }

		/// <summary>
		/// Dictionary.Add throws ArgumentException if the id is already registered.
		/// </summary>
		public void RegisterSerializer( uint id, IProtoSerializer serializer )
		{ s_serializerSet.Add( id, serializer ); }

		public byte[] Serialize( uint id, object body )
		{ return GetSerializer( id ).Serialize( body ); }

		/// <summary>
		/// Generic overloads ignore the registered set and use ProtoSerializer&lt;T&gt; for the
		/// type.
		/// </summary>
		public byte[] Serialize< T >( T body )
		{ return ProtoSerializer< T >.Serialize( body ); }

		public object Deserialize( uint id, byte[] data )
		{ return GetSerializer( id ).Deserialize( data ); }

		public object Deserialize( uint id, byte[] data, int start, int length )
		{ return GetSerializer( id ).Deserialize( data, start, length ); }

		public T Deserialize< T >( byte[] data )
		{ return ProtoSerializer< T >.Deserialize( data ); }

		public T Deserialize< T >( byte[] data, int start, int length )
		{ return ProtoSerializer< T >.Deserialize( data, start, length ); }

		#endregion

		#region message

		/// <summary>
		/// Deserialize message in given basic message container
		/// </summary>
		public Message Deserialize( BasicMessage basic )
		{ return (Message)Deserialize( basic.Id, basic.Data ); }

		/// <summary>
		/// Deserialize message in given basic message container with given type
		/// </summary>
		public TMessage Deserialize< TMessage >( BasicMessage basic ) where TMessage : Message
		{ return Deserialize< TMessage >( basic.Data ); }

		/// <summary>
		/// Try to deserialize message in given basic message container.
		/// It returns null if the deserialization fails
		/// </summary>
		public Message TryDeserialize( BasicMessage basic )
		{
			// An unknown id, malformed data or bad arguments turn into null. Other exceptions,
			// such as a failed cast to Message, still propagate.
			try
			{
				return Deserialize( basic );
			}
			catch( ProtoException )
			{
			}
			catch( KeyNotFoundException )
			{
			}
			catch( ArgumentException )
			{
			}
			
			return null;
		}

		/// <summary>
		/// Try to deserialize message in given basic message container with given type
		/// </summary>
		public TMessage TryDeserialize< TMessage >( BasicMessage basic ) where TMessage : Message
		{
			// There is no KeyNotFoundException case here because this path never does the id
			// lookup.
			try
			{
				return Deserialize< TMessage >( basic );
			}
			catch( ProtoException )
			{
			}
			catch( ArgumentException )
			{
			}
			
			// Because TMessage is constrained to a class, default(TMessage) is null.
			return default(TMessage);
		}

		#endregion
	}
}
