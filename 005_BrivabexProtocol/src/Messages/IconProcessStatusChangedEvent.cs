using Brivabex.Protocol.EventSourcing;
using Dvm.Common;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// Event for updating IconStatus
	/// </summary>
	[ProtoInspectable]
	public partial class IconProcessStatusChangedEvent : Event
	{
		/// <summary>
		/// The numeric values 0, 1 and 2 are what reach the wire, so new members go at the end and
		/// existing ones keep their place.
		/// </summary>
		public enum Result
		{
			Success,
			Error, 
			SetProcessedError 
		}

		/// <summary>
		/// Result of IconProcessStatusChanged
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
