/*
 * Converts an UpdateRunePage request to and from ProtoSharp's tagged fields. RunePageIndex is
 * required and goes at tag 1 as a variable-length unsigned integer. RunePageSlots goes out as
 * repeated nested entries under tag 2, each encoded by RuneSnapshot_RunePageSlot_Serializer.
 * Reading collects the slots in the order they arrive, and assigns them only after the index check
 * passes. The instance and interface methods forward to the static ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
	public class UpdateRunePage_Serializer : IProtoSerializer<UpdateRunePage>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly UpdateRunePage_Serializer Instance = new UpdateRunePage_Serializer();

		public static readonly System.Guid MetaId_Static = new Guid("794ee4b7-fde1-3ce2-b951-52be0ca06972");
		public static readonly byte[] MetaData_Static = null;
		public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId
		{
			get { return MetaId_Static; }
		}

		public byte[] MetaData
		{
			get { return MetaData_Static; }
		}

		public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
		{
			get { return ReferenceMetaProviders_Static; }
		}

		public static byte[] Serialize_Static(UpdateRunePage message)
		{
			if (message == null)
				throw new ArgumentNullException("message");
			var __writer = new ProtoWriter();
			// The index is always written, even when it is 0, so the required check on the reading
			// side passes.
			__writer.WriteUInt32(1, message.RunePageIndex, ProtoFieldEncoding.VariableLength);
			// A null array writes no tag-2 fields. Reading that output back assigns an empty
			// array, so a null array does not survive a round trip.
			if (message.RunePageSlots != null)
			{
				foreach (var x in message.RunePageSlots)
				{
					// A null slot stops the whole write with ProtoNullValueException; it is not
					// skipped.
					if (x == null) throw new ProtoNullValueException();
					__writer.WriteBytes(2, RuneSnapshot_RunePageSlot_Serializer.Serialize_Static(x));
				}
			}
			return __writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((UpdateRunePage)message);
		}

		public byte[] Serialize(UpdateRunePage message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((UpdateRunePage)message);
		}

		public static void DeserializeFields_Static(UpdateRunePage message, ProtoReader reader)
		{
			var __isInitializedRunePageIndex = false;
			// The list keeps arrival order. Slots need not be adjacent, so a tag-1 field between
			// two slots does not disturb their order.
			System.Collections.Generic.ICollection<RuneSnapshot.RunePageSlot> __RunePageSlotsValues = new System.Collections.Generic.List<RuneSnapshot.RunePageSlot>();
			foreach (var __item in reader)
			{
				switch (__item.Tag)
				{
					case 1:
						message.RunePageIndex = __item.ToUInt32(ProtoFieldEncoding.VariableLength);
						__isInitializedRunePageIndex = true;
						break;
					case 2:
						{
							var __value = __item.ToBytesRef();
							// Each slot is decoded on its own from its slice of the buffer.
							__RunePageSlotsValues.Add(RuneSnapshot_RunePageSlot_Serializer.Deserialize_Static(__value.Buffer, __value.Start, __value.Length));
						}
						break;
				}
			}
			// This check comes before the assignment below. When the index is missing, the
			// exception is thrown before RunePageSlots is set on the message.
			if (!__isInitializedRunePageIndex) throw new ProtoMissingRequiredFieldException(typeof(UpdateRunePage), 1, "RunePageIndex");
			// Two tag-2 entries give a two-element array in read order; no entries give an empty
			// array rather than null.
			message.RunePageSlots = __RunePageSlotsValues.ToArray();
		}

		public static UpdateRunePage Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Because RunePageIndex is required, empty input fails at once and names tag 1.
			if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(UpdateRunePage), 1, "RunePageIndex");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var message = new UpdateRunePage();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public UpdateRunePage Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public UpdateRunePage Deserialize(byte[] buffer)
		{
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}
