using Brivabex.Protocol.EventSourcing;
using Dvm.Common;
using ProtoSharp;
using ProtoSharp.Inspection;
using System.IO;

namespace Brivabex.Protocol.Messages
{
	[ProtoInspectable]
	public partial class ObjectProcessorSnapshot : Snapshot
	{
		[ProtoInspectable]
		public partial class Chunk
		{
			/// <summary>
			/// Add chunk file path
			/// </summary>
			[ProtoField(VarIntEncoding.Default)]
			public string FilePath { get; set; }
		}


		/// <summary>
		/// Object id for referencing object
		/// </summary>
		[ProtoRequired, ProtoField(VarIntEncoding.Default)]
		public ulong ObjectId;

		/// <summary>
		/// File size for created object
		/// </summary>
		[ProtoRequired, ProtoField(VarIntEncoding.Default)]
		public uint FileBytes;

		/// <summary>
		/// Chunks
		/// </summary>
		[ProtoRequired, ProtoField(VarIntEncoding.Default)]
		public Chunk[] Chunks { get; set; }

		/// <summary>
		/// File process create time
		/// </summary>
		[ProtoRequired, ProtoField(VarIntEncoding.Default)]
		public long CreateTime;

		/// <summary>
		/// File process last update time
		/// </summary>
		[ProtoRequired, ProtoField(VarIntEncoding.Default)]
		public long UpdateTime;
	}
}
