/*
 * Serves as the base for typed network messages. Each subclass supplies a MetaInfo with its id and
 * serializer, and the base reads both through Meta. The BasicMessage property serializes this
 * message with that serializer and wraps the bytes together with the id. The result is the
 * container that BasicMessageSerializer turns into wire bytes.
 */
using ProtoSharp;

namespace Dvm
{
	/// <summary>
	/// Common base class of network messages to be sent and be received.
	/// Each concrete inherited class must have MetaInfo for serialization inside.
	/// </summary>
	public abstract class Message
	{
		//
		// Accessor
		//
		public uint Id
		{ get { return Meta.Id; } }

		/// <summary>
		/// Generate a basic message with proper serialized content.
		/// </summary>
		public BasicMessage BasicMessage
		{ get { return new BasicMessage( Id, Serializer.Serialize( this ) ); } }

		//
		// Overridable
		//
		public override string ToString()
		{
			// Meta is checked first because Id reads through it; a null Meta falls back to the
			// plain type name.
			if( Meta != null )
				return string.Format( "{0}#{1}", base.ToString(), Id );

			return base.ToString();
		}

		#region Definition of meta info of concrete message

		/// <summary>
		/// Every concrete message has its own id and serializer. 
		/// These properties are stored in meta info which is derived from this.
		/// </summary>
		public class MetaInfo
		{
			public uint             Id;
			public IProtoSerializer Serializer; // Custom serializer
		}

		#endregion

		#region protected definitions, properties and methods for derived classes

		/// <summary>
		/// This accessor must return instance of concrete meta info class.
		/// </summary>
		protected abstract MetaInfo Meta { get; }

		// Accessor of serializer
		private IProtoSerializer Serializer
		{ get { return Meta.Serializer; } }

		// Hide default constructor from non-*this* instantiating
		protected Message() { }

		#endregion
	}
}
