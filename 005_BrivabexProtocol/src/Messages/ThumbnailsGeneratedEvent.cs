using Brivabex.Protocol.EventSourcing;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// Processor's IconsGeneratedEvent 
	/// </summary>
	[ProtoInspectable]
	public partial class ThumbnailsGeneratedEvent : Event
	{
		/// <summary>
		/// Stored by numeric value through ZigZag: Success 0 is written as 0 and Error 1 as 2. Keep
		/// the order.
		/// </summary>
		public enum Result
		{
			Success,
			Error
		}

		/// <summary>
		/// Result of icons generation
		/// </summary>
		[ProtoRequired, ProtoField(VarIntEncoding.ZigZag)]
		public Result R;

		/// <summary>
		/// Process status
		/// </summary>
		[ProtoRequired, ProtoField(VarIntEncoding.ZigZag)]
		public IconStatus ProcessStatus;
	}
}
