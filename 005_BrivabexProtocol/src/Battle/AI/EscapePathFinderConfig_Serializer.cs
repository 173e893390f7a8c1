/*
 * Writes and reads the escape path finder settings as five flat required fields, alternating bools
 * and floats under tags 1 to 5. Serialize_Static writes them all unconditionally, so false and 0
 * values still appear on the wire, and the output always passes the presence checks in
 * DeserializeFields_Static. Deserialize_Static validates the range and runs the field loop on a
 * new message; the other members only forward to these two.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle.AI {
	/// <summary>
	/// Converts EscapePathFinderConfig.
	/// </summary>
	public class EscapePathFinderConfig_Serializer : IProtoSerializer<EscapePathFinderConfig>, IProtoSerializer, IProtoMetaProvider {
		public static readonly EscapePathFinderConfig_Serializer Instance = new EscapePathFinderConfig_Serializer();

		public static readonly Guid MetaId_Static = new Guid("6fa673c8-1b2c-5d31-98c3-bd272c5cbb34");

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

		public static byte[] Serialize_Static(EscapePathFinderConfig message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			// No field here can be null, so a null message is the only failure this method raises
			// itself.
			writer.WriteBool(1, message.EnableEscape);
			writer.WriteFloat(2, message.EnemyAvoidanceRadius);
			writer.WriteBool(3, message.CheckEnemyStatus);
			writer.WriteFloat(4, message.DefaultDeviationDistance);
			writer.WriteFloat(5, message.DefaultStopDistance);
			return writer.ToBytesBuffer();
		}

		/// <summary>
		/// An object of another type fails the cast with InvalidCastException; null reaches
		/// Serialize_Static and raises ArgumentNullException.
		/// </summary>
		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((EscapePathFinderConfig)message);
		}

		public byte[] Serialize(EscapePathFinderConfig message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((EscapePathFinderConfig)message);
		}

		/// <summary>
		/// Each flag is set when its tag is seen; the last occurrence of a repeated tag wins, and
		/// tags above 5 fall through the switch unread.
		/// </summary>
		public static void DeserializeFields_Static(EscapePathFinderConfig message, ProtoReader reader) {
			bool hasRequiredField1 = false;
			bool hasRequiredField2 = false;
			bool hasRequiredField3 = false;
			bool hasRequiredField4 = false;
			bool hasRequiredField5 = false;
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 1:
						message.EnableEscape = fieldReader.ToBool();
						hasRequiredField1 = true;
						break;
					case 2:
						message.EnemyAvoidanceRadius = fieldReader.ToFloat();
						hasRequiredField2 = true;
						break;
					case 3:
						message.CheckEnemyStatus = fieldReader.ToBool();
						hasRequiredField3 = true;
						break;
					case 4:
						message.DefaultDeviationDistance = fieldReader.ToFloat();
						hasRequiredField4 = true;
						break;
					case 5:
						message.DefaultStopDistance = fieldReader.ToFloat();
						hasRequiredField5 = true;
						break;
				}
			}
			// Checked in tag order, so input holding only tags 2 and 4 reports EnableEscape.
			if (!hasRequiredField1) {
				throw new ProtoMissingRequiredFieldException(typeof(EscapePathFinderConfig), 1, "EnableEscape");
			}
			if (!hasRequiredField2) {
				throw new ProtoMissingRequiredFieldException(typeof(EscapePathFinderConfig), 2, "EnemyAvoidanceRadius");
			}
			if (!hasRequiredField3) {
				throw new ProtoMissingRequiredFieldException(typeof(EscapePathFinderConfig), 3, "CheckEnemyStatus");
			}
			if (!hasRequiredField4) {
				throw new ProtoMissingRequiredFieldException(typeof(EscapePathFinderConfig), 4, "DefaultDeviationDistance");
			}
			if (!hasRequiredField5) {
				throw new ProtoMissingRequiredFieldException(typeof(EscapePathFinderConfig), 5, "DefaultStopDistance");
			}
		}

		public static EscapePathFinderConfig Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			// Empty input, including a zero length into a non-empty buffer, is reported as missing
			// EnableEscape before the range checks.
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				throw new ProtoMissingRequiredFieldException(typeof(EscapePathFinderConfig), 1, "EnableEscape");
			}
			// start must index inside the buffer, and start + length must not pass its end. With 8
			// bytes, start 7 and length 1 passes, while start 7 and length 2 throws for length.
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new EscapePathFinderConfig();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public EscapePathFinderConfig Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer is forwarded as empty input rather than rejected with
		/// ArgumentNullException.
		/// </summary>
		public EscapePathFinderConfig Deserialize(byte[] buffer) {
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
		/// Same null handling as the public overload, so both entry points fail the same way.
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
