/*
 * Holds one message id with its payload bytes, and hands both directions of byte conversion to the
 * shared BasicMessageSerializer instance, so ToBytes output and Create input use the same id,
 * length and data layout.
 */
namespace Dvm
{
	/// <summary>
	/// The class is just container of logical message including id and content.
	/// Providing common operation such as serialization and deserialization
	/// logic.
	/// </summary>
	public class BasicMessage
	{
		//
		// Constructor
		//
		public BasicMessage(uint id, byte[] data)
		{ m_id = id; m_data = data; }

		//
		// Accessor
		//
		public uint Id
		{ get { return m_id; } }

		public byte[] Data
		{ get { return m_data; } }

		//
		// Operation
		//
		public byte[] ToBytes()
		{ return BasicMessageSerializer.Instance.Serialize( this ); }

		public static BasicMessage Create( byte[] messageBlock )
		{ return BasicMessageSerializer.Instance.Deserialize( messageBlock ); }

		/// <summary>
		/// Shows the id and the payload length, so id 7 with 3 data bytes prints as #7(3).
		/// </summary>
		public override string ToString()
		{ return string.Format( "#{0}({1})", m_id, m_data.Length ); }

		// Member variables
		private uint   m_id;
		private byte[] m_data;
	}
}
