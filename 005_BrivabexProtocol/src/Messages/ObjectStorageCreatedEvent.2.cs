using Brivabex.Protocol.EventSourcing;
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using Dvm.Common;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// Object was registered on seaweeds system for upload
	/// </summary>
	[ProtoInspectable]
	public partial class ObjectStorageCreatedEvent : Event
	{
		/// <summary>
		/// Values go on the wire as their numbers after ZigZag, so Success is 0 and AlreadyExists
		/// is 1 (written as 2). Reordering the members changes the meaning of stored events.
		/// </summary>
		public enum Result
		{
			Success,
			AlreadyExists
		}

		/// <summary>
		/// Result of upload request
		/// </summary>
		[ProtoRequired, ProtoField(VarIntEncoding.ZigZag)]
		public Result R;

		/// <summary>
		/// Restored object type
		/// </summary>
		[ProtoRequired, ProtoField(VarIntEncoding.ZigZag)]
		public ObjectStorageType ObjectType;

		/// <summary>
		/// File size for created object
		/// </summary>
		[ProtoRequired, ProtoField(VarIntEncoding.Default)]
		public uint FileBytes;

		/// <summary>
		/// Has to file be split by chunks
		/// </summary>
		[ProtoRequired, ProtoField(VarIntEncoding.Default)]
		public bool EnableChunks;

		/// <summary>
		/// Object id for referencing object
		/// </summary>
		[ProtoField(VarIntEncoding.Default)]
		public ulong? ObjectId { get; set; }

		/// <summary>
		/// Specify custom chunk size
		/// </summary>
		[ProtoField(VarIntEncoding.Default)]
		public uint? ChunkSize { get; set; }

		/// <summary>
		/// Builds a Success event with an undefined object type and chunking off. FileBytes is the
		/// file size cast to uint. ObjectId and ChunkSize stay null, so they are not written.
		/// </summary>
		public static ObjectStorageCreatedEvent EventCreated(string path)
		{
			return new ObjectStorageCreatedEvent()
			{
				R = Result.Success,
				FileBytes = (uint)FileTools.FileSize(path),
				ObjectType = ObjectStorageType.Undefined,
				EnableChunks = false,
			};
		}

		/// <summary>
		/// Same as EventCreated, but reports AlreadyExists.
		/// </summary>
		public static ObjectStorageCreatedEvent EventAlreadyCreated(string path)
		{
			return new ObjectStorageCreatedEvent()
			{
				R = Result.AlreadyExists,
				FileBytes = (uint)FileTools.FileSize(path),
				ObjectType = ObjectStorageType.Undefined,
				EnableChunks = false,
			};
		}

		/// <summary>
		/// Build object created event for video file
		/// </summary>
		/// <param name="path"> path to file </param>
		public static ObjectStorageCreatedEvent EventCreatedVideo(string path)
		{
			return new ObjectStorageCreatedEvent()
			{
				R = Result.Success,
				FileBytes = (uint)FileTools.FileSize(path),
				ObjectType = ObjectStorageType.VideoObjectType,
				EnableChunks = false,
			};
		}

		/// <summary>
		/// Build object created event for video ported to chunks
		/// </summary>
		/// <param name="path"> path to file </param>
		public static ObjectStorageCreatedEvent EventCreatedVideoWithChunks(string path, uint? chunkSize = null)
		{
			// A null chunkSize leaves ChunkSize unset, so tag 6 is omitted and reads back as null.
			return new ObjectStorageCreatedEvent()
			{
				R = Result.Success,
				FileBytes = (uint)FileTools.FileSize(path),
				ChunkSize = chunkSize,
				ObjectType = ObjectStorageType.VideoObjectType,
				EnableChunks = true,
			};
		}

		/// <summary>
		/// Build object created for video already on seaweedfs
		/// </summary>
		/// <param name="path"> path to file </param>
		public static ObjectStorageCreatedEvent EventAlreadyCreatedVideo(string path)
		{
			return new ObjectStorageCreatedEvent()
			{
				R = Result.AlreadyExists,
				FileBytes = (uint)FileTools.FileSize(path),
				ObjectType = ObjectStorageType.VideoObjectType,
				EnableChunks = false,
			};
		}

		/// <summary>
		/// Build object created for video already on seaweedfs
		/// </summary>
		/// <param name="path"> path to file </param>
		public static ObjectStorageCreatedEvent EventAlreadyCreatedVideoWithChunks(string path, uint? chunkSize = null)
		{
			// Chunked variant of EventAlreadyCreatedVideo. chunkSize follows the same null rule as
			// EventCreatedVideoWithChunks.
			return new ObjectStorageCreatedEvent()
			{
				R = Result.AlreadyExists,
				FileBytes = (uint)FileTools.FileSize(path),
				ChunkSize = chunkSize,
				ObjectType = ObjectStorageType.VideoObjectType,
				EnableChunks = true,
			};
		}
	}
}
