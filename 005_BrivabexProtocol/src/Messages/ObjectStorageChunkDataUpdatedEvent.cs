/*
 * Event reporting the result of updating one stored chunk, carrying its index and an optional file
 * path.
 */
using Brivabex.Protocol.EventSourcing;
using ProtoSharp;
using ProtoSharp.Inspection;
using System;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// Object chunk data updated event 
	/// </summary>
	[ProtoInspectable]
	public partial class ObjectStorageChunkDataUpdatedEvent : Event
	{
		public enum Result
		{
			Success,
			Error
		}

		[ProtoRequired, ProtoField(VarIntEncoding.ZigZag)]
		public Result R;

		[ProtoRequired, ProtoField(VarIntEncoding.ZigZag)]
		public int ChunkIndex;

		[ProtoField(ProtoFieldEncoding.String)]
		public string ChunkFilePath { get; set; }

		/// <summary>
		/// Always reports Success; a null filepath means tag 3 is left out when serialized.
		/// </summary>
		public static ObjectStorageChunkDataUpdatedEvent SuccessEvent(int chunkIndex, string filepath)
		{
			return new ObjectStorageChunkDataUpdatedEvent()
			{
				R = Result.Success,
				ChunkIndex = chunkIndex,
				ChunkFilePath = filepath,
			};
		}
	}
}
