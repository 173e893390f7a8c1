/*
 * Writes and reads the enemy view settings as five flat required fields: four floats and one
 * unsigned duration. Serialize_Static always writes all five, so its output always satisfies the
 * presence checks in DeserializeFields_Static. Deserialize_Static checks the buffer range, creates
 * the message and delegates the field loop. Every wrapper and interface member forwards to these
 * two static methods, and the shared Instance holds no per-call state.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle.AI {
	/// <summary>
	/// Converts EnemyViewConfig. PredictMaxDuration is written with the fixed 4-byte encoding.
	/// </summary>
	public class EnemyViewConfig_Serializer : IProtoSerializer<EnemyViewConfig>, IProtoSerializer, IProtoMetaProvider {
		public static readonly EnemyViewConfig_Serializer Instance = new EnemyViewConfig_Serializer();

		public static readonly Guid MetaId_Static = new Guid("c79b478c-53ce-574e-ac4c-de62e6ea2354");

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

		public static byte[] Serialize_Static(EnemyViewConfig message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			writer.WriteFloat(1, message.ViewRadius);
			// Writer and reader must both use the Fixed encoding for tag 2; the width does not
			// depend on the value, so a duration of 0 takes as much room as the largest one.
			writer.WriteUInt32(2, message.PredictMaxDuration, ProtoFieldEncoding.Fixed);
			writer.WriteFloat(3, message.PredictMaxDistance);
			writer.WriteFloat(4, message.PerceiveRadiusPercent);
			writer.WriteFloat(5, message.MinPerceiveRadius);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((EnemyViewConfig)message);
		}

		public byte[] Serialize(EnemyViewConfig message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((EnemyViewConfig)message);
		}

		/// <summary>
		/// One flag per tag records presence; a repeated tag keeps its last value, and unknown tags
		/// are ignored by the switch.
		/// </summary>
		public static void DeserializeFields_Static(EnemyViewConfig message, ProtoReader reader) {
			bool hasRequiredField1 = false;
			bool hasRequiredField2 = false;
			bool hasRequiredField3 = false;
			bool hasRequiredField4 = false;
			bool hasRequiredField5 = false;
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 1:
						message.ViewRadius = fieldReader.ToFloat();
						hasRequiredField1 = true;
						break;
					case 2:
						// Matches the Fixed encoding Serialize_Static uses for tag 2.
						message.PredictMaxDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
						hasRequiredField2 = true;
						break;
					case 3:
						message.PredictMaxDistance = fieldReader.ToFloat();
						hasRequiredField3 = true;
						break;
					case 4:
						message.PerceiveRadiusPercent = fieldReader.ToFloat();
						hasRequiredField4 = true;
						break;
					case 5:
						message.MinPerceiveRadius = fieldReader.ToFloat();
						hasRequiredField5 = true;
						break;
				}
			}
			// Checked in tag order, so a buffer holding only tag 5 reports ViewRadius.
			if (!hasRequiredField1) {
				throw new ProtoMissingRequiredFieldException(typeof(EnemyViewConfig), 1, "ViewRadius");
			}
			if (!hasRequiredField2) {
				throw new ProtoMissingRequiredFieldException(typeof(EnemyViewConfig), 2, "PredictMaxDuration");
			}
			if (!hasRequiredField3) {
				throw new ProtoMissingRequiredFieldException(typeof(EnemyViewConfig), 3, "PredictMaxDistance");
			}
			if (!hasRequiredField4) {
				throw new ProtoMissingRequiredFieldException(typeof(EnemyViewConfig), 4, "PerceiveRadiusPercent");
			}
			if (!hasRequiredField5) {
				throw new ProtoMissingRequiredFieldException(typeof(EnemyViewConfig), 5, "MinPerceiveRadius");
			}
		}

		public static EnemyViewConfig Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			// Null or empty input is reported as missing ViewRadius before the range checks, so a
			// null buffer never reaches the Length access on the next check.
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				throw new ProtoMissingRequiredFieldException(typeof(EnemyViewConfig), 1, "ViewRadius");
			}
			// For a 6-byte buffer, start 6 fails here, while start 4 with length 3 fails the next
			// check because 7 > 6.
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			var message = new EnemyViewConfig();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public EnemyViewConfig Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer is forwarded as empty input and reported as the missing ViewRadius.
		/// </summary>
		public EnemyViewConfig Deserialize(byte[] buffer) {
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
}
