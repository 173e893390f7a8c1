/*
 * Turns each SimpleAgentTemplate action message into a tagged byte buffer and back, with one
 * serializer class per action type. Every Serialize_Static first asks a score serializer to encode
 * the same message and embeds that result as one bytes field under tag 127, then writes the
 * action's own fields under tags 1 and up. The score serializer is DistanceStepScore for most
 * actions and TimeStepScore for AvoidCharacterOverlapAction. Deserialize_Static checks the buffer
 * window, creates an empty message and hands it to DeserializeFields_Static, which walks the tags,
 * passes the tag 127 block back to the same score serializer and fills the action's own fields.
 * Actions with own fields treat every one of them as required; actions without own fields accept
 * empty input. All public and explicit interface overloads funnel into these two static methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle.AI {
	/// <summary>
	/// Converts SimpleAgentTemplate.PatrolAction. Its score base is written under tag 127.
	/// </summary>
	public class SimpleAgentTemplate_PatrolAction_Serializer : IProtoSerializer<SimpleAgentTemplate.PatrolAction>, IProtoSerializer, IProtoMetaProvider {
		/// <summary>
		/// Shared instance for callers that need an IProtoSerializer object. It holds no state of
		/// its own, because every member forwards to the static methods.
		/// </summary>
		public static readonly SimpleAgentTemplate_PatrolAction_Serializer Instance = new SimpleAgentTemplate_PatrolAction_Serializer();

		/// <summary>
		/// Fixed identifier returned by MetaId. Each serializer class in this file carries a
		/// different value.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("9c292f79-34c7-58fd-a08f-6849a88c7d7d");

		/// <summary>
		/// Stays null, so MetaData returns null for this type. ReferenceMetaProviders below is null
		/// in the same way.
		/// </summary>
		public static readonly byte[] MetaData_Static = null;

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		/// <summary>
		/// Builds the whole wire form, which is only the score-base bytes under tag 127 because
		/// PatrolAction adds no fields of its own. A null message throws ArgumentNullException
		/// before any writer is created.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.PatrolAction message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			// The DistanceStepScore serializer encodes this same message object, and its whole
			// output becomes one bytes field. DeserializeFields_Static undoes this by reading tag
			// 127 through a sub-reader and calling the matching DistanceStepScore method.
			writer.WriteBytes(127, SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message));
			return writer.ToBytesBuffer();
		}

		/// <summary>
		/// Object-typed entry point. Any other message type makes the cast throw
		/// InvalidCastException, and a null reference passes the cast and is then rejected by
		/// Serialize_Static.
		/// </summary>
		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((SimpleAgentTemplate.PatrolAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.PatrolAction message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((SimpleAgentTemplate.PatrolAction)message);
		}

		/// <summary>
		/// Fills a message the caller has already created rather than making one. Tags other than
		/// 127 have no case in the switch and are skipped, so extra tags do not stop the read. If
		/// tag 127 occurs twice, the score serializer runs twice on the same message and the later
		/// values overwrite the earlier ones.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.PatrolAction message, ProtoReader reader) {
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 127:
						var valueBase = fieldReader.ToBytesRef();
						// A zero-length embedded block is skipped, leaving the score-base members
						// at whatever the message's constructor gave them.
						if (valueBase.Length > 0) {
							// The sub-reader is given only the embedded slice of the parent buffer
							// (Buffer, Start and Length from ToBytesRef), so the score serializer
							// parses just the tag 127 block.
							var baseReader = new ProtoReader(valueBase.Buffer, valueBase.Start, valueBase.Length);
							SimpleAgentTemplate_DistanceStepScore_Serializer.DeserializeFields_Static(message, baseReader);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Checks the window from start to start + length inside buffer, then parses it. Empty
		/// input in any form (null, a zero-length array or length 0) yields a fresh PatrolAction
		/// with constructor defaults instead of an error, because this type has no required fields.
		/// </summary>
		public static SimpleAgentTemplate.PatrolAction Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				return new SimpleAgentTemplate.PatrolAction();
			}
			// The range checks run only after the empty test, so length 0 with any start, even a
			// negative one, still returns a default message. Otherwise start must index an
			// existing byte: in a 10-byte buffer start 9 passes and start 10 throws for "start".
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			// The window must end inside the buffer. With a 10-byte buffer and start 4, length 6
			// ends exactly at 10 and passes, while length 7 reaches 11 and throws for "length"; a
			// negative length always throws.
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new SimpleAgentTemplate.PatrolAction();
			// The reader is limited to the checked window, so bytes before start or after start +
			// length are never parsed.
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.PatrolAction Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer goes to the empty branch of Deserialize_Static and gives a default
		/// PatrolAction. Any other array is parsed whole, from offset 0 to its length.
		/// </summary>
		public SimpleAgentTemplate.PatrolAction Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		/// <summary>
		/// The explicit IProtoSerializer members return the same result as the typed overloads,
		/// typed as object.
		/// </summary>
		object IProtoSerializer.Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
	}

	/// <summary>
	/// Converts SimpleAgentTemplate.AvoidCharacterOverlapAction. Its score base is written under tag 127.
	/// </summary>
	public class SimpleAgentTemplate_AvoidCharacterOverlapAction_Serializer : IProtoSerializer<SimpleAgentTemplate.AvoidCharacterOverlapAction>, IProtoSerializer, IProtoMetaProvider {
		/// <summary>
		/// Shared stateless instance, used like the other Instance fields in this file.
		/// </summary>
		public static readonly SimpleAgentTemplate_AvoidCharacterOverlapAction_Serializer Instance = new SimpleAgentTemplate_AvoidCharacterOverlapAction_Serializer();

		/// <summary>
		/// Identifier returned by MetaId for AvoidCharacterOverlapAction. It differs from every
		/// other MetaId_Static in this file.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("6096122e-09c0-5de6-9d59-e41a5d64f764");

		public static readonly byte[] MetaData_Static = null;

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		/// <summary>
		/// Unlike every other action here, the tag 127 block is produced by the TimeStepScore
		/// serializer, not DistanceStepScore. DeserializeFields_Static of this class is the only
		/// place in the file that passes that block back to TimeStepScore.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.AvoidCharacterOverlapAction message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			writer.WriteBytes(127, SimpleAgentTemplate_TimeStepScore_Serializer.Serialize_Static(message));
			// MaxAvoidDistance goes out as a float under tag 1 and is read back with ToFloat.
			// Writer and reader calls must keep the same value type for the field to round-trip.
			writer.WriteFloat(1, message.MaxAvoidDistance);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((SimpleAgentTemplate.AvoidCharacterOverlapAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.AvoidCharacterOverlapAction message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((SimpleAgentTemplate.AvoidCharacterOverlapAction)message);
		}

		/// <summary>
		/// Reads the score base and MaxAvoidDistance in whatever order the tags arrive. It throws
		/// afterwards if tag 1 never appeared.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.AvoidCharacterOverlapAction message, ProtoReader reader) {
			// Set only when tag 1 is read, so a buffer that holds only the tag 127 block still
			// fails the check after the loop.
			bool hasRequiredField1 = false;
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 1:
						// If tag 1 repeats, the last value wins because each occurrence overwrites
						// the property.
						message.MaxAvoidDistance = fieldReader.ToFloat();
						hasRequiredField1 = true;
						break;
					case 127:
						var valueBase = fieldReader.ToBytesRef();
						if (valueBase.Length > 0) {
							var baseReader = new ProtoReader(valueBase.Buffer, valueBase.Start, valueBase.Length);
							// The embedded block is parsed by TimeStepScore, matching what
							// Serialize_Static wrote.
							SimpleAgentTemplate_TimeStepScore_Serializer.DeserializeFields_Static(message, baseReader);
						}
						break;
				}
			}
			// Runs after every tag has been consumed, so field order in the buffer does not
			// matter. Only the absence of tag 1 throws.
			if (!hasRequiredField1) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.AvoidCharacterOverlapAction), 1, "MaxAvoidDistance");
			}
		}

		/// <summary>
		/// Parses one AvoidCharacterOverlapAction from the given window. Unlike PatrolAction, empty
		/// input is an error here.
		/// </summary>
		public static SimpleAgentTemplate.AvoidCharacterOverlapAction Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			// Empty input cannot carry MaxAvoidDistance, so this branch throws the same
			// missing-field exception that DeserializeFields_Static would raise, naming tag 1. It
			// does not return a default message.
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.AvoidCharacterOverlapAction), 1, "MaxAvoidDistance");
			}
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new SimpleAgentTemplate.AvoidCharacterOverlapAction();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.AvoidCharacterOverlapAction Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer goes through the empty branch and therefore throws
		/// ProtoMissingRequiredFieldException, not ArgumentNullException.
		/// </summary>
		public SimpleAgentTemplate.AvoidCharacterOverlapAction Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
	}

	/// <summary>
	/// Converts SimpleAgentTemplate.ApproachCheeseLampAction. Its score base is written under tag 127.
	/// </summary>
	public class SimpleAgentTemplate_ApproachCheeseLampAction_Serializer : IProtoSerializer<SimpleAgentTemplate.ApproachCheeseLampAction>, IProtoSerializer, IProtoMetaProvider {
		/// <summary>
		/// Shared stateless instance for ApproachCheeseLampAction.
		/// </summary>
		public static readonly SimpleAgentTemplate_ApproachCheeseLampAction_Serializer Instance = new SimpleAgentTemplate_ApproachCheeseLampAction_Serializer();

		/// <summary>
		/// Identifier returned by MetaId for this action type.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("40c6f572-14dd-5e6b-9fee-d028ca6ae899");

		public static readonly byte[] MetaData_Static = null;

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		/// <summary>
		/// Writes the score base first, then the four own fields in tag order. These are
		/// ApproachRadius (float, tag 1), EnableApproachCheese (bool, tag 2), MaxHungerDuration
		/// (tag 3) and MaxHungerScore (tag 4), the last two as unsigned varints.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.ApproachCheeseLampAction message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			writer.WriteBytes(127, SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message));
			writer.WriteFloat(1, message.ApproachRadius);
			writer.WriteBool(2, message.EnableApproachCheese);
			// The VarInt_NonZigZag encoding here must match the one passed to ToUInt32 in
			// DeserializeFields_Static. The value is unsigned, so no zig-zag mapping is involved.
			// A value below 128 fits one varint byte, while 300 needs two.
			writer.WriteUInt32(3, message.MaxHungerDuration, ProtoFieldEncoding.VarInt_NonZigZag);
			writer.WriteUInt32(4, message.MaxHungerScore, ProtoFieldEncoding.VarInt_NonZigZag);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((SimpleAgentTemplate.ApproachCheeseLampAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.ApproachCheeseLampAction message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((SimpleAgentTemplate.ApproachCheeseLampAction)message);
		}

		/// <summary>
		/// Fills four required fields plus the optional score base. A flag per required tag records
		/// which fields were seen, and the checks after the loop reject the message if any flag is
		/// still false.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.ApproachCheeseLampAction message, ProtoReader reader) {
			bool hasRequiredField1 = false;
			bool hasRequiredField2 = false;
			bool hasRequiredField3 = false;
			bool hasRequiredField4 = false;
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 1:
						// A repeated tag 1 overwrites the earlier ApproachRadius, so the last
						// occurrence is the one kept.
						message.ApproachRadius = fieldReader.ToFloat();
						hasRequiredField1 = true;
						break;
					case 2:
						message.EnableApproachCheese = fieldReader.ToBool();
						hasRequiredField2 = true;
						break;
					case 3:
						// The decoding must use the same encoding as the matching WriteUInt32
						// call, or the value read back will differ.
						message.MaxHungerDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
						hasRequiredField3 = true;
						break;
					case 4:
						message.MaxHungerScore = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
						hasRequiredField4 = true;
						break;
					case 127:
						var valueBase = fieldReader.ToBytesRef();
						if (valueBase.Length > 0) {
							var baseReader = new ProtoReader(valueBase.Buffer, valueBase.Start, valueBase.Length);
							SimpleAgentTemplate_DistanceStepScore_Serializer.DeserializeFields_Static(message, baseReader);
						}
						break;
				}
			}
			// The checks run in tag order, so only the lowest missing tag is reported. A buffer
			// with tags 1 and 3 but not 2 or 4 throws naming tag 2, EnableApproachCheese.
			if (!hasRequiredField1) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ApproachCheeseLampAction), 1, "ApproachRadius");
			}
			if (!hasRequiredField2) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ApproachCheeseLampAction), 2, "EnableApproachCheese");
			}
			if (!hasRequiredField3) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ApproachCheeseLampAction), 3, "MaxHungerDuration");
			}
			if (!hasRequiredField4) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ApproachCheeseLampAction), 4, "MaxHungerScore");
			}
		}

		/// <summary>
		/// Parses one ApproachCheeseLampAction, which needs all four own fields to be present.
		/// </summary>
		public static SimpleAgentTemplate.ApproachCheeseLampAction Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			// The empty case reports tag 1, ApproachRadius, as the first required field, although
			// all four are absent.
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ApproachCheeseLampAction), 1, "ApproachRadius");
			}
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			// The same window rule as in the other classes: start + length may equal buffer.Length
			// but may not exceed it.
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new SimpleAgentTemplate.ApproachCheeseLampAction();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.ApproachCheeseLampAction Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer ends in the missing-field exception for ApproachRadius through the empty
		/// branch.
		/// </summary>
		public SimpleAgentTemplate.ApproachCheeseLampAction Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
	}

	/// <summary>
	/// Converts SimpleAgentTemplate.EatEnergyPotionAction. Its score base is written under tag 127.
	/// </summary>
	public class SimpleAgentTemplate_EatEnergyPotionAction_Serializer : IProtoSerializer<SimpleAgentTemplate.EatEnergyPotionAction>, IProtoSerializer, IProtoMetaProvider {
		/// <summary>
		/// Shared stateless instance for EatEnergyPotionAction.
		/// </summary>
		public static readonly SimpleAgentTemplate_EatEnergyPotionAction_Serializer Instance = new SimpleAgentTemplate_EatEnergyPotionAction_Serializer();

		/// <summary>
		/// Identifier returned by MetaId for EatEnergyPotionAction.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("7e22598c-872b-5e00-aef9-ecfede07fe03");

		public static readonly byte[] MetaData_Static = null;

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		/// <summary>
		/// The wire form is the score base under tag 127 plus CooldownDuration as an unsigned
		/// varint under tag 1.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.EatEnergyPotionAction message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			writer.WriteBytes(127, SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message));
			// This field uses the same tag, type and encoding as in PickUpEnergyPotionAction and
			// EatCheeseAction, so code that handles one of these layouts has to be kept in step
			// with the others.
			writer.WriteUInt32(1, message.CooldownDuration, ProtoFieldEncoding.VarInt_NonZigZag);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((SimpleAgentTemplate.EatEnergyPotionAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.EatEnergyPotionAction message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((SimpleAgentTemplate.EatEnergyPotionAction)message);
		}

		/// <summary>
		/// CooldownDuration is the only required own field. The tag 127 block is optional, and
		/// without it the score-base members keep their constructor values.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.EatEnergyPotionAction message, ProtoReader reader) {
			bool hasRequiredField1 = false;
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 1:
						// Decoded with the same VarInt_NonZigZag encoding used in
						// Serialize_Static.
						message.CooldownDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
						hasRequiredField1 = true;
						break;
					case 127:
						var valueBase = fieldReader.ToBytesRef();
						if (valueBase.Length > 0) {
							var baseReader = new ProtoReader(valueBase.Buffer, valueBase.Start, valueBase.Length);
							SimpleAgentTemplate_DistanceStepScore_Serializer.DeserializeFields_Static(message, baseReader);
						}
						break;
				}
			}
			// A payload holding only the score base reaches this check and throws naming tag 1,
			// CooldownDuration.
			if (!hasRequiredField1) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EatEnergyPotionAction), 1, "CooldownDuration");
			}
		}

		/// <summary>
		/// Parses one EatEnergyPotionAction from the given window.
		/// </summary>
		public static SimpleAgentTemplate.EatEnergyPotionAction Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			// Empty input throws for CooldownDuration instead of returning a default, because that
			// field can never be absent from a valid message.
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EatEnergyPotionAction), 1, "CooldownDuration");
			}
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new SimpleAgentTemplate.EatEnergyPotionAction();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.EatEnergyPotionAction Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer ends in the empty branch and its missing-field exception.
		/// </summary>
		public SimpleAgentTemplate.EatEnergyPotionAction Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
	}

	/// <summary>
	/// Converts SimpleAgentTemplate.PickUpEnergyPotionAction. Its score base is written under tag 127.
	/// </summary>
	public class SimpleAgentTemplate_PickUpEnergyPotionAction_Serializer : IProtoSerializer<SimpleAgentTemplate.PickUpEnergyPotionAction>, IProtoSerializer, IProtoMetaProvider {
		/// <summary>
		/// Shared stateless instance for PickUpEnergyPotionAction.
		/// </summary>
		public static readonly SimpleAgentTemplate_PickUpEnergyPotionAction_Serializer Instance = new SimpleAgentTemplate_PickUpEnergyPotionAction_Serializer();

		/// <summary>
		/// Identifier returned by MetaId for PickUpEnergyPotionAction. It is the only per-type
		/// value that differs from the EatEnergyPotionAction serializer.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("fad2467a-cad7-525c-bde7-4ab6a2a5ece5");

		public static readonly byte[] MetaData_Static = null;

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		/// <summary>
		/// Uses the same tag layout as the EatEnergyPotionAction serializer: the score base under
		/// tag 127 and CooldownDuration under tag 1. Nothing in the bytes marks which of the two
		/// types wrote them, so the caller must choose the right serializer.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.PickUpEnergyPotionAction message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			writer.WriteBytes(127, SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message));
			writer.WriteUInt32(1, message.CooldownDuration, ProtoFieldEncoding.VarInt_NonZigZag);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((SimpleAgentTemplate.PickUpEnergyPotionAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.PickUpEnergyPotionAction message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((SimpleAgentTemplate.PickUpEnergyPotionAction)message);
		}

		/// <summary>
		/// Fills CooldownDuration and the optional score base, then insists that tag 1 was present.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.PickUpEnergyPotionAction message, ProtoReader reader) {
			bool hasRequiredField1 = false;
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 1:
						// A repeated tag 1 keeps the last value read.
						message.CooldownDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
						hasRequiredField1 = true;
						break;
					case 127:
						var valueBase = fieldReader.ToBytesRef();
						if (valueBase.Length > 0) {
							var baseReader = new ProtoReader(valueBase.Buffer, valueBase.Start, valueBase.Length);
							SimpleAgentTemplate_DistanceStepScore_Serializer.DeserializeFields_Static(message, baseReader);
						}
						break;
				}
			}
			// The only required-field check, run once the whole buffer has been walked.
			if (!hasRequiredField1) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.PickUpEnergyPotionAction), 1, "CooldownDuration");
			}
		}

		/// <summary>
		/// Parses one PickUpEnergyPotionAction and rejects empty input.
		/// </summary>
		public static SimpleAgentTemplate.PickUpEnergyPotionAction Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				// Names CooldownDuration, the single required field, because an empty window
				// cannot supply it.
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.PickUpEnergyPotionAction), 1, "CooldownDuration");
			}
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			// A negative length or a window that runs past the end of buffer throws for "length".
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new SimpleAgentTemplate.PickUpEnergyPotionAction();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.PickUpEnergyPotionAction Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Null is treated as empty and so throws the missing-field exception.
		/// </summary>
		public SimpleAgentTemplate.PickUpEnergyPotionAction Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
	}

	/// <summary>
	/// Converts SimpleAgentTemplate.TransportEnergyPotionAction. Its score base is written under tag 127.
	/// </summary>
	public class SimpleAgentTemplate_TransportEnergyPotionAction_Serializer : IProtoSerializer<SimpleAgentTemplate.TransportEnergyPotionAction>, IProtoSerializer, IProtoMetaProvider {
		/// <summary>
		/// Shared stateless instance for TransportEnergyPotionAction.
		/// </summary>
		public static readonly SimpleAgentTemplate_TransportEnergyPotionAction_Serializer Instance = new SimpleAgentTemplate_TransportEnergyPotionAction_Serializer();

		/// <summary>
		/// Identifier returned by MetaId for TransportEnergyPotionAction.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("e2b3c485-99c7-55c0-a354-e53761389166");

		public static readonly byte[] MetaData_Static = null;

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		/// <summary>
		/// Besides the score base, writes one bool, EnableTransportLastEnergyPotion, under tag 1.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.TransportEnergyPotionAction message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			writer.WriteBytes(127, SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message));
			writer.WriteBool(1, message.EnableTransportLastEnergyPotion);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((SimpleAgentTemplate.TransportEnergyPotionAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.TransportEnergyPotionAction message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((SimpleAgentTemplate.TransportEnergyPotionAction)message);
		}

		/// <summary>
		/// Fills the single bool flag and the optional score base.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.TransportEnergyPotionAction message, ProtoReader reader) {
			bool hasRequiredField1 = false;
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 1:
						// ToBool mirrors WriteBool in Serialize_Static. A false value still counts
						// as present, because the flag is set whenever tag 1 is read, whatever its
						// value.
						message.EnableTransportLastEnergyPotion = fieldReader.ToBool();
						hasRequiredField1 = true;
						break;
					case 127:
						var valueBase = fieldReader.ToBytesRef();
						if (valueBase.Length > 0) {
							var baseReader = new ProtoReader(valueBase.Buffer, valueBase.Start, valueBase.Length);
							SimpleAgentTemplate_DistanceStepScore_Serializer.DeserializeFields_Static(message, baseReader);
						}
						break;
				}
			}
			// Tag 1 has to occur at least once. Its value plays no part in this check.
			if (!hasRequiredField1) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.TransportEnergyPotionAction), 1, "EnableTransportLastEnergyPotion");
			}
		}

		/// <summary>
		/// Parses one TransportEnergyPotionAction.
		/// </summary>
		public static SimpleAgentTemplate.TransportEnergyPotionAction Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				// Empty input cannot hold tag 1, so it fails here with the same exception the
				// field check would raise.
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.TransportEnergyPotionAction), 1, "EnableTransportLastEnergyPotion");
			}
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new SimpleAgentTemplate.TransportEnergyPotionAction();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.TransportEnergyPotionAction Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Null gives the same missing-field exception as an empty array.
		/// </summary>
		public SimpleAgentTemplate.TransportEnergyPotionAction Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
	}

	/// <summary>
	/// Converts SimpleAgentTemplate.EatCheeseAction. Its score base is written under tag 127.
	/// </summary>
	public class SimpleAgentTemplate_EatCheeseAction_Serializer : IProtoSerializer<SimpleAgentTemplate.EatCheeseAction>, IProtoSerializer, IProtoMetaProvider {
		/// <summary>
		/// Shared stateless instance for EatCheeseAction.
		/// </summary>
		public static readonly SimpleAgentTemplate_EatCheeseAction_Serializer Instance = new SimpleAgentTemplate_EatCheeseAction_Serializer();

		/// <summary>
		/// Identifier returned by MetaId for EatCheeseAction.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("f718ddd4-9894-5c23-bd22-0070e76de5b9");

		public static readonly byte[] MetaData_Static = null;

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		/// <summary>
		/// The wire form is the score base plus two unsigned varints: CooldownDuration under tag 1
		/// and DangerScore under tag 2.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.EatCheeseAction message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			writer.WriteBytes(127, SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message));
			writer.WriteUInt32(1, message.CooldownDuration, ProtoFieldEncoding.VarInt_NonZigZag);
			// DangerScore is written with the same encoding that DeserializeFields_Static passes
			// to ToUInt32 for tag 2.
			writer.WriteUInt32(2, message.DangerScore, ProtoFieldEncoding.VarInt_NonZigZag);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((SimpleAgentTemplate.EatCheeseAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.EatCheeseAction message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((SimpleAgentTemplate.EatCheeseAction)message);
		}

		/// <summary>
		/// Two required flags, one for each own field. The score base is not tracked and may be
		/// missing.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.EatCheeseAction message, ProtoReader reader) {
			bool hasRequiredField1 = false;
			bool hasRequiredField2 = false;
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 1:
						message.CooldownDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
						hasRequiredField1 = true;
						break;
					case 2:
						// A repeated tag 2 overwrites the previous DangerScore.
						message.DangerScore = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
						hasRequiredField2 = true;
						break;
					case 127:
						var valueBase = fieldReader.ToBytesRef();
						if (valueBase.Length > 0) {
							var baseReader = new ProtoReader(valueBase.Buffer, valueBase.Start, valueBase.Length);
							SimpleAgentTemplate_DistanceStepScore_Serializer.DeserializeFields_Static(message, baseReader);
						}
						break;
				}
			}
			// Checked before tag 2, so a payload that carries only DangerScore throws naming tag
			// 1, CooldownDuration.
			if (!hasRequiredField1) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EatCheeseAction), 1, "CooldownDuration");
			}
			// Reached only when tag 1 was present. A payload with CooldownDuration alone throws
			// here, naming DangerScore.
			if (!hasRequiredField2) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EatCheeseAction), 2, "DangerScore");
			}
		}

		/// <summary>
		/// Parses one EatCheeseAction.
		/// </summary>
		public static SimpleAgentTemplate.EatCheeseAction Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				// The empty case names tag 1, the first of the two required fields.
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EatCheeseAction), 1, "CooldownDuration");
			}
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new SimpleAgentTemplate.EatCheeseAction();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.EatCheeseAction Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Null goes to the empty branch and throws for CooldownDuration.
		/// </summary>
		public SimpleAgentTemplate.EatCheeseAction Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
	}

	/// <summary>
	/// Converts SimpleAgentTemplate.PickUpCheeseAction. Its score base is written under tag 127.
	/// </summary>
	public class SimpleAgentTemplate_PickUpCheeseAction_Serializer : IProtoSerializer<SimpleAgentTemplate.PickUpCheeseAction>, IProtoSerializer, IProtoMetaProvider {
		/// <summary>
		/// Shared stateless instance for PickUpCheeseAction.
		/// </summary>
		public static readonly SimpleAgentTemplate_PickUpCheeseAction_Serializer Instance = new SimpleAgentTemplate_PickUpCheeseAction_Serializer();

		/// <summary>
		/// Identifier returned by MetaId for PickUpCheeseAction.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("52305ae4-8ddc-5654-a93b-ca75ef76cfc9");

		public static readonly byte[] MetaData_Static = null;

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		/// <summary>
		/// The wire form is the score base plus ScoreCooldownDuration as an unsigned varint under
		/// tag 1.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.PickUpCheeseAction message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			writer.WriteBytes(127, SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message));
			// Same tag and encoding pattern as CooldownDuration in the potion actions, but a
			// different property of this message.
			writer.WriteUInt32(1, message.ScoreCooldownDuration, ProtoFieldEncoding.VarInt_NonZigZag);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((SimpleAgentTemplate.PickUpCheeseAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.PickUpCheeseAction message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((SimpleAgentTemplate.PickUpCheeseAction)message);
		}

		/// <summary>
		/// Fills ScoreCooldownDuration and the optional score base, then requires that tag 1 was
		/// seen.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.PickUpCheeseAction message, ProtoReader reader) {
			bool hasRequiredField1 = false;
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 1:
						// The last occurrence of tag 1 wins if the buffer repeats it.
						message.ScoreCooldownDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
						hasRequiredField1 = true;
						break;
					case 127:
						var valueBase = fieldReader.ToBytesRef();
						if (valueBase.Length > 0) {
							var baseReader = new ProtoReader(valueBase.Buffer, valueBase.Start, valueBase.Length);
							SimpleAgentTemplate_DistanceStepScore_Serializer.DeserializeFields_Static(message, baseReader);
						}
						break;
				}
			}
			// Tag 1 is the only mandatory field; a missing tag 127 block is accepted.
			if (!hasRequiredField1) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.PickUpCheeseAction), 1, "ScoreCooldownDuration");
			}
		}

		/// <summary>
		/// Parses one PickUpCheeseAction.
		/// </summary>
		public static SimpleAgentTemplate.PickUpCheeseAction Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				// Empty input throws for ScoreCooldownDuration, because the field check would fail
				// anyway.
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.PickUpCheeseAction), 1, "ScoreCooldownDuration");
			}
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new SimpleAgentTemplate.PickUpCheeseAction();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.PickUpCheeseAction Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Null is handled as empty input and therefore throws.
		/// </summary>
		public SimpleAgentTemplate.PickUpCheeseAction Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
	}

	/// <summary>
	/// Converts SimpleAgentTemplate.TransportCheeseAction. Its score base is written under tag 127.
	/// </summary>
	public class SimpleAgentTemplate_TransportCheeseAction_Serializer : IProtoSerializer<SimpleAgentTemplate.TransportCheeseAction>, IProtoSerializer, IProtoMetaProvider {
		/// <summary>
		/// Shared stateless instance for TransportCheeseAction.
		/// </summary>
		public static readonly SimpleAgentTemplate_TransportCheeseAction_Serializer Instance = new SimpleAgentTemplate_TransportCheeseAction_Serializer();

		/// <summary>
		/// Identifier returned by MetaId for TransportCheeseAction.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("84efd8f2-3907-5c88-bbdd-aeff1b1982c9");

		public static readonly byte[] MetaData_Static = null;

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		/// <summary>
		/// Writes the score base, then two bools: EnableTransportLastCheese under tag 1 and
		/// EnableTransportWinningCheese under tag 2.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.TransportCheeseAction message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			writer.WriteBytes(127, SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message));
			writer.WriteBool(1, message.EnableTransportLastCheese);
			writer.WriteBool(2, message.EnableTransportWinningCheese);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((SimpleAgentTemplate.TransportCheeseAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.TransportCheeseAction message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((SimpleAgentTemplate.TransportCheeseAction)message);
		}

		/// <summary>
		/// Both bools are required, whatever their value. Each flag is set as soon as its tag is
		/// read.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.TransportCheeseAction message, ProtoReader reader) {
			bool hasRequiredField1 = false;
			bool hasRequiredField2 = false;
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 1:
						message.EnableTransportLastCheese = fieldReader.ToBool();
						hasRequiredField1 = true;
						break;
					case 2:
						// Reads tag 2 with ToBool, matching the WriteBool call in
						// Serialize_Static.
						message.EnableTransportWinningCheese = fieldReader.ToBool();
						hasRequiredField2 = true;
						break;
					case 127:
						var valueBase = fieldReader.ToBytesRef();
						if (valueBase.Length > 0) {
							var baseReader = new ProtoReader(valueBase.Buffer, valueBase.Start, valueBase.Length);
							SimpleAgentTemplate_DistanceStepScore_Serializer.DeserializeFields_Static(message, baseReader);
						}
						break;
				}
			}
			// Checked first, so with both tags missing the exception names tag 1.
			if (!hasRequiredField1) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.TransportCheeseAction), 1, "EnableTransportLastCheese");
			}
			// Reached only if tag 1 was read. A buffer with tag 1 set to true but no tag 2 throws
			// here, naming EnableTransportWinningCheese.
			if (!hasRequiredField2) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.TransportCheeseAction), 2, "EnableTransportWinningCheese");
			}
		}

		/// <summary>
		/// Parses one TransportCheeseAction.
		/// </summary>
		public static SimpleAgentTemplate.TransportCheeseAction Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				// Empty input reports EnableTransportLastCheese, the first required field.
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.TransportCheeseAction), 1, "EnableTransportLastCheese");
			}
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new SimpleAgentTemplate.TransportCheeseAction();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.TransportCheeseAction Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Null is treated as empty and throws the missing-field exception.
		/// </summary>
		public SimpleAgentTemplate.TransportCheeseAction Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
	}

	/// <summary>
	/// Converts SimpleAgentTemplate.DriveVehicleAction. Its score base is written under tag 127.
	/// </summary>
	public class SimpleAgentTemplate_DriveVehicleAction_Serializer : IProtoSerializer<SimpleAgentTemplate.DriveVehicleAction>, IProtoSerializer, IProtoMetaProvider {
		/// <summary>
		/// Shared stateless instance for DriveVehicleAction.
		/// </summary>
		public static readonly SimpleAgentTemplate_DriveVehicleAction_Serializer Instance = new SimpleAgentTemplate_DriveVehicleAction_Serializer();

		/// <summary>
		/// Identifier returned by MetaId for DriveVehicleAction.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("146cd8d4-47b7-577a-88b2-7a098df42197");

		public static readonly byte[] MetaData_Static = null;

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		/// <summary>
		/// The wire form is only the score base under tag 127. This is the same layout as
		/// PatrolAction, AbortTimeBombAction and ChaseCatAction, so the bytes alone do not show
		/// which of these types was written.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.DriveVehicleAction message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			writer.WriteBytes(127, SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message));
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((SimpleAgentTemplate.DriveVehicleAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.DriveVehicleAction message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((SimpleAgentTemplate.DriveVehicleAction)message);
		}

		/// <summary>
		/// No required fields, so no flags and no checks after the loop. A buffer without tag 127
		/// gives a message with constructor defaults only.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.DriveVehicleAction message, ProtoReader reader) {
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 127:
						var valueBase = fieldReader.ToBytesRef();
						if (valueBase.Length > 0) {
							var baseReader = new ProtoReader(valueBase.Buffer, valueBase.Start, valueBase.Length);
							SimpleAgentTemplate_DistanceStepScore_Serializer.DeserializeFields_Static(message, baseReader);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Parses one DriveVehicleAction. Like PatrolAction, it accepts empty input.
		/// </summary>
		public static SimpleAgentTemplate.DriveVehicleAction Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			// An empty window returns a new default instance rather than throwing, because nothing
			// in this type is required.
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				return new SimpleAgentTemplate.DriveVehicleAction();
			}
			// Still reached for non-empty input, so a bad start or length throws
			// ArgumentOutOfRangeException even though empty input is allowed.
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new SimpleAgentTemplate.DriveVehicleAction();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.DriveVehicleAction Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer returns a default DriveVehicleAction.
		/// </summary>
		public SimpleAgentTemplate.DriveVehicleAction Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
	}

	/// <summary>
	/// Converts SimpleAgentTemplate.AbortTimeBombAction. Its score base is written under tag 127.
	/// </summary>
	public class SimpleAgentTemplate_AbortTimeBombAction_Serializer : IProtoSerializer<SimpleAgentTemplate.AbortTimeBombAction>, IProtoSerializer, IProtoMetaProvider {
		/// <summary>
		/// Shared stateless instance for AbortTimeBombAction.
		/// </summary>
		public static readonly SimpleAgentTemplate_AbortTimeBombAction_Serializer Instance = new SimpleAgentTemplate_AbortTimeBombAction_Serializer();

		/// <summary>
		/// Identifier returned by MetaId for AbortTimeBombAction.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("ce19f3ad-9b65-5d98-b4af-86b6246f456e");

		public static readonly byte[] MetaData_Static = null;

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		/// <summary>
		/// Writes only the score base under tag 127. A null message throws ArgumentNullException
		/// first.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.AbortTimeBombAction message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			writer.WriteBytes(127, SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message));
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((SimpleAgentTemplate.AbortTimeBombAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.AbortTimeBombAction message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((SimpleAgentTemplate.AbortTimeBombAction)message);
		}

		/// <summary>
		/// Only tag 127 is read. Any other tag is skipped, and its absence is not an error.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.AbortTimeBombAction message, ProtoReader reader) {
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 127:
						var valueBase = fieldReader.ToBytesRef();
						if (valueBase.Length > 0) {
							var baseReader = new ProtoReader(valueBase.Buffer, valueBase.Start, valueBase.Length);
							// Passes the same message object to DistanceStepScore, which fills the
							// members stored in the embedded block.
							SimpleAgentTemplate_DistanceStepScore_Serializer.DeserializeFields_Static(message, baseReader);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Parses one AbortTimeBombAction, accepting empty input.
		/// </summary>
		public static SimpleAgentTemplate.AbortTimeBombAction Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				// An empty window (null, zero-length array or length 0) returns a fresh default
				// message.
				return new SimpleAgentTemplate.AbortTimeBombAction();
			}
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			// With a 5-byte buffer and start 2, length 3 passes and length 4 throws for "length".
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new SimpleAgentTemplate.AbortTimeBombAction();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.AbortTimeBombAction Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer gives a default AbortTimeBombAction instead of an exception.
		/// </summary>
		public SimpleAgentTemplate.AbortTimeBombAction Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
	}

	/// <summary>
	/// Converts SimpleAgentTemplate.ChaseCatAction. Its score base is written under tag 127.
	/// </summary>
	public class SimpleAgentTemplate_ChaseCatAction_Serializer : IProtoSerializer<SimpleAgentTemplate.ChaseCatAction>, IProtoSerializer, IProtoMetaProvider {
		/// <summary>
		/// Shared stateless instance for ChaseCatAction.
		/// </summary>
		public static readonly SimpleAgentTemplate_ChaseCatAction_Serializer Instance = new SimpleAgentTemplate_ChaseCatAction_Serializer();

		/// <summary>
		/// Identifier returned by MetaId for ChaseCatAction.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("c0a93840-87cc-5635-b9e2-bbc884807c69");

		public static readonly byte[] MetaData_Static = null;

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		/// <summary>
		/// Writes only the score base under tag 127, the same layout as the other actions with no
		/// own fields.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.ChaseCatAction message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			writer.WriteBytes(127, SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message));
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((SimpleAgentTemplate.ChaseCatAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.ChaseCatAction message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((SimpleAgentTemplate.ChaseCatAction)message);
		}

		/// <summary>
		/// Fills only the score base. Unknown tags are skipped and no field is required.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.ChaseCatAction message, ProtoReader reader) {
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 127:
						var valueBase = fieldReader.ToBytesRef();
						// A zero-length block leaves the score-base members untouched, just like a
						// missing tag 127.
						if (valueBase.Length > 0) {
							var baseReader = new ProtoReader(valueBase.Buffer, valueBase.Start, valueBase.Length);
							SimpleAgentTemplate_DistanceStepScore_Serializer.DeserializeFields_Static(message, baseReader);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Parses one ChaseCatAction. Empty input gives a default message, and a non-empty window
		/// is range-checked before parsing.
		/// </summary>
		public static SimpleAgentTemplate.ChaseCatAction Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				// Returned for null, zero-length or length 0 input, before start is even looked
				// at.
				return new SimpleAgentTemplate.ChaseCatAction();
			}
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new SimpleAgentTemplate.ChaseCatAction();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.ChaseCatAction Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer returns a default ChaseCatAction. Any other array is parsed whole.
		/// </summary>
		public SimpleAgentTemplate.ChaseCatAction Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Object-typed path for IProtoSerializer callers, behaving like the typed
		/// Deserialize(byte[]) above.
		/// </summary>
		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			} else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
	}
}
