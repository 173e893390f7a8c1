/*
 * Converts a SimpleAgentTemplate to and from a tagged byte buffer through ProtoWriter and
 * ProtoReader. Fields handled by AIAgentTemplate_Serializer are encoded from the same message
 * object and nested as one byte field under tag 127, written ahead of this type's own fields.
 * Those fields are scalar tuning values plus a long run of per-action sub-configurations, each
 * encoded by its own serializer into a byte field. Every tag this serializer writes is required on
 * both sides: serialization throws ProtoMissingRequiredFieldException for a null
 * sub-configuration, and deserialization records each tag seen and throws after the read loop for
 * any that never arrived.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;
namespace Brivabex.Protocol.Battle.AI {
	/// <summary>
	/// Holds no state; every instance member forwards to a static counterpart, so Instance and the
	/// static methods behave identically.
	/// </summary>
	public class SimpleAgentTemplate_Serializer : IProtoSerializer<SimpleAgentTemplate>, IProtoSerializer, IProtoMetaProvider {
		public static readonly SimpleAgentTemplate_Serializer Instance = new SimpleAgentTemplate_Serializer();

		/// <summary>
		/// Fixed identifier handed out by the MetaId property of every instance.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("c772a279-70cb-3f43-8d01-fa6867ac7764");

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
		/// Writes in a fixed order: the tag-127 base section first, then this type's tags ascending
		/// from 1 to 60. If any null check throws, the writer with everything written so far is
		/// discarded and nothing is returned.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			ProtoWriter writer = new ProtoWriter();
			// The base section is produced by the other serializer from this same object and then
			// wrapped as bytes, so those fields travel inside tag 127 rather than beside this
			// type's tags.
			writer.WriteBytes(127, AIAgentTemplate_Serializer.Serialize_Static(message));
			// Value-typed settings such as this float are handed to the writer unconditionally,
			// since there is nothing to null-check.
			writer.WriteFloat(1, message.ViewRadius);
			// The enum is written as its underlying Int32 value and restored by a plain cast when
			// read.
			writer.WriteInt32(2, (Int32)message.ActionMask, ProtoFieldEncoding.Standard);
			// Each reference-typed sub-configuration is checked before encoding; the exception
			// names both the tag and the property, here tag 3 and EnemyView.
			if (message.EnemyView == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 3, "EnemyView");
			}
			// The sub-configuration is encoded into its own buffer first and written as one byte
			// field, so the reader can pass that slice straight to the matching deserializer.
			writer.WriteBytes(3, EnemyViewConfig_Serializer.Serialize_Static(message.EnemyView));
			if (message.EscapePath == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 4, "EscapePath");
			}
			writer.WriteBytes(4, EscapePathFinderConfig_Serializer.Serialize_Static(message.EscapePath));
			if (message.Patrol == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 11, "Patrol");
			}
			// Tag numbers are not contiguous: 5 to 10, 13, 24 to 30, 36 to 50 and 55 are never
			// written here, and the reader skips them if present.
			writer.WriteBytes(11, SimpleAgentTemplate_PatrolAction_Serializer.Serialize_Static(message.Patrol));
			if (message.AvoidCharacterOverlap == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 12, "AvoidCharacterOverlap");
			}
			writer.WriteBytes(12, SimpleAgentTemplate_AvoidCharacterOverlapAction_Serializer.Serialize_Static(message.AvoidCharacterOverlap));
			if (message.PickUpAttackTreasure == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 14, "PickUpAttackTreasure");
			}
			// Tags 14 and 15 use the same sub-serializer for two different properties, so their
			// payloads share one format and differ only by tag.
			writer.WriteBytes(14, SimpleAgentTemplate_PickUpTreasureAction_Serializer.Serialize_Static(message.PickUpAttackTreasure));
			if (message.PickUpSupplyTreasure == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 15, "PickUpSupplyTreasure");
			}
			writer.WriteBytes(15, SimpleAgentTemplate_PickUpTreasureAction_Serializer.Serialize_Static(message.PickUpSupplyTreasure));
			if (message.UseItem == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 16, "UseItem");
			}
			writer.WriteBytes(16, SimpleAgentTemplate_UseItemAction_Serializer.Serialize_Static(message.UseItem));
			if (message.UseSkill == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 17, "UseSkill");
			}
			writer.WriteBytes(17, SimpleAgentTemplate_UseSkillAction_Serializer.Serialize_Static(message.UseSkill));
			if (message.Runner == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 18, "Runner");
			}
			writer.WriteBytes(18, SimpleAgentTemplate_RunnerAction_Serializer.Serialize_Static(message.Runner));
			if (message.ApproachCheeseLamp == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 19, "ApproachCheeseLamp");
			}
			writer.WriteBytes(19, SimpleAgentTemplate_ApproachCheeseLampAction_Serializer.Serialize_Static(message.ApproachCheeseLamp));
			if (message.HideInGrass == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 20, "HideInGrass");
			}
			writer.WriteBytes(20, SimpleAgentTemplate_HideInGrassAction_Serializer.Serialize_Static(message.HideInGrass));
			if (message.DriveVehicle == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 21, "DriveVehicle");
			}
			writer.WriteBytes(21, SimpleAgentTemplate_DriveVehicleAction_Serializer.Serialize_Static(message.DriveVehicle));
			if (message.EscapeFromEnemy == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 22, "EscapeFromEnemy");
			}
			writer.WriteBytes(22, SimpleAgentTemplate_EscapeFromEnemyAction_Serializer.Serialize_Static(message.EscapeFromEnemy));
			if (message.RescueMouse == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 23, "RescueMouse");
			}
			writer.WriteBytes(23, SimpleAgentTemplate_RescueMouseAction_Serializer.Serialize_Static(message.RescueMouse));
			if (message.ChaseMouse == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 31, "ChaseMouse");
			}
			writer.WriteBytes(31, SimpleAgentTemplate_ChaseMouseAction_Serializer.Serialize_Static(message.ChaseMouse));
			if (message.EatCheese == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 32, "EatCheese");
			}
			writer.WriteBytes(32, SimpleAgentTemplate_EatCheeseAction_Serializer.Serialize_Static(message.EatCheese));
			if (message.EatEnergyPotion == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 33, "EatEnergyPotion");
			}
			writer.WriteBytes(33, SimpleAgentTemplate_EatEnergyPotionAction_Serializer.Serialize_Static(message.EatEnergyPotion));
			// Two scalar settings sit between the sub-configurations: an unsigned value in
			// standard encoding, then a float.
			writer.WriteUInt32(34, message.ChaseMouseGhostScore, ProtoFieldEncoding.Standard);
			writer.WriteFloat(35, message.ChaseMouseGhostDistance);
			if (message.PickUpEnergyPotion == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 51, "PickUpEnergyPotion");
			}
			writer.WriteBytes(51, SimpleAgentTemplate_PickUpEnergyPotionAction_Serializer.Serialize_Static(message.PickUpEnergyPotion));
			if (message.TransportEnergyPotion == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 52, "TransportEnergyPotion");
			}
			writer.WriteBytes(52, SimpleAgentTemplate_TransportEnergyPotionAction_Serializer.Serialize_Static(message.TransportEnergyPotion));
			if (message.PickUpCheese == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 53, "PickUpCheese");
			}
			writer.WriteBytes(53, SimpleAgentTemplate_PickUpCheeseAction_Serializer.Serialize_Static(message.PickUpCheese));
			if (message.TransportCheese == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 54, "TransportCheese");
			}
			writer.WriteBytes(54, SimpleAgentTemplate_TransportCheeseAction_Serializer.Serialize_Static(message.TransportCheese));
			if (message.AbortTimeBomb == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 56, "AbortTimeBomb");
			}
			writer.WriteBytes(56, SimpleAgentTemplate_AbortTimeBombAction_Serializer.Serialize_Static(message.AbortTimeBomb));
			if (message.ChaseCat == null) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 57, "ChaseCat");
			}
			writer.WriteBytes(57, SimpleAgentTemplate_ChaseCatAction_Serializer.Serialize_Static(message.ChaseCat));
			// The last three settings are unsigned 32-bit values in standard encoding, read back
			// with the matching ToUInt32 call.
			writer.WriteUInt32(58, message.UseGhostHammerScore, ProtoFieldEncoding.Standard);
			writer.WriteUInt32(59, message.SharedGhostHammerCooldownDuration, ProtoFieldEncoding.Standard);
			writer.WriteUInt32(60, message.GhostEscapeTimeThreshold, ProtoFieldEncoding.Standard);
			return writer.ToBytesBuffer();
		}

		/// <summary>
		/// Casting a null object yields null, which reaches the null check in Serialize_Static; an
		/// object of another type throws InvalidCastException instead.
		/// </summary>
		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((SimpleAgentTemplate)message);
		}

		/// <summary>
		/// A null message throws ArgumentNullException from the static method.
		/// </summary>
		public byte[] Serialize(SimpleAgentTemplate message) {
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((SimpleAgentTemplate)message);
		}

		/// <summary>
		/// Fills a message supplied by the caller, so fields whose tags appear are overwritten, and
		/// a missing required tag throws only after the message has already been partly changed.
		/// There is one flag per tag the serializer writes; tag 127 has none, so the base section
		/// is optional on read.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate message, ProtoReader reader) {
			var hasRequiredField1 = false;
			var hasRequiredField2 = false;
			var hasRequiredField3 = false;
			var hasRequiredField4 = false;
			var hasRequiredField11 = false;
			var hasRequiredField12 = false;
			var hasRequiredField14 = false;
			var hasRequiredField15 = false;
			var hasRequiredField16 = false;
			var hasRequiredField17 = false;
			var hasRequiredField18 = false;
			var hasRequiredField19 = false;
			var hasRequiredField20 = false;
			var hasRequiredField21 = false;
			var hasRequiredField22 = false;
			var hasRequiredField23 = false;
			var hasRequiredField31 = false;
			var hasRequiredField32 = false;
			var hasRequiredField33 = false;
			var hasRequiredField34 = false;
			var hasRequiredField35 = false;
			var hasRequiredField51 = false;
			var hasRequiredField52 = false;
			var hasRequiredField53 = false;
			var hasRequiredField54 = false;
			var hasRequiredField56 = false;
			var hasRequiredField57 = false;
			var hasRequiredField58 = false;
			var hasRequiredField59 = false;
			var hasRequiredField60 = false;
			// Tags may arrive in any order; a repeated tag overwrites the earlier value, and tags
			// not listed here, including the gaps in the numbering, are skipped.
			foreach (var fieldReader in reader) {
				switch (fieldReader.Tag) {
					case 1:
						message.ViewRadius = fieldReader.ToFloat();
						hasRequiredField1 = true;
						break;
					case 2:
						// The cast accepts any Int32, including values that match no named
						// CharacterAIActionMask member.
						message.ActionMask = (CharacterAIActionMask)fieldReader.ToInt32(ProtoFieldEncoding.Standard);
						hasRequiredField2 = true;
						break;
					case 3:
						// ToBytesRef yields the buffer with a start and length for this field,
						// which the nested deserializer reads through its own range arguments.
						var value1 = fieldReader.ToBytesRef();
						message.EnemyView = EnemyViewConfig_Serializer.Deserialize_Static(value1.Buffer, value1.Start, value1.Length);
						hasRequiredField3 = true;
						break;
					case 4:
						var value2 = fieldReader.ToBytesRef();
						message.EscapePath = EscapePathFinderConfig_Serializer.Deserialize_Static(value2.Buffer, value2.Start, value2.Length);
						hasRequiredField4 = true;
						break;
					case 11:
						var value3 = fieldReader.ToBytesRef();
						message.Patrol = SimpleAgentTemplate_PatrolAction_Serializer.Deserialize_Static(value3.Buffer, value3.Start, value3.Length);
						hasRequiredField11 = true;
						break;
					case 12:
						var value4 = fieldReader.ToBytesRef();
						message.AvoidCharacterOverlap = SimpleAgentTemplate_AvoidCharacterOverlapAction_Serializer.Deserialize_Static(value4.Buffer, value4.Start, value4.Length);
						hasRequiredField12 = true;
						break;
					case 14:
						var value5 = fieldReader.ToBytesRef();
						message.PickUpAttackTreasure = SimpleAgentTemplate_PickUpTreasureAction_Serializer.Deserialize_Static(value5.Buffer, value5.Start, value5.Length);
						hasRequiredField14 = true;
						break;
					case 15:
						var value6 = fieldReader.ToBytesRef();
						message.PickUpSupplyTreasure = SimpleAgentTemplate_PickUpTreasureAction_Serializer.Deserialize_Static(value6.Buffer, value6.Start, value6.Length);
						hasRequiredField15 = true;
						break;
					case 16:
						var value7 = fieldReader.ToBytesRef();
						message.UseItem = SimpleAgentTemplate_UseItemAction_Serializer.Deserialize_Static(value7.Buffer, value7.Start, value7.Length);
						hasRequiredField16 = true;
						break;
					case 17:
						var value8 = fieldReader.ToBytesRef();
						message.UseSkill = SimpleAgentTemplate_UseSkillAction_Serializer.Deserialize_Static(value8.Buffer, value8.Start, value8.Length);
						hasRequiredField17 = true;
						break;
					case 18:
						var value9 = fieldReader.ToBytesRef();
						message.Runner = SimpleAgentTemplate_RunnerAction_Serializer.Deserialize_Static(value9.Buffer, value9.Start, value9.Length);
						hasRequiredField18 = true;
						break;
					case 19:
						var value10 = fieldReader.ToBytesRef();
						message.ApproachCheeseLamp = SimpleAgentTemplate_ApproachCheeseLampAction_Serializer.Deserialize_Static(value10.Buffer, value10.Start, value10.Length);
						hasRequiredField19 = true;
						break;
					case 20:
						var value11 = fieldReader.ToBytesRef();
						message.HideInGrass = SimpleAgentTemplate_HideInGrassAction_Serializer.Deserialize_Static(value11.Buffer, value11.Start, value11.Length);
						hasRequiredField20 = true;
						break;
					case 21:
						var value12 = fieldReader.ToBytesRef();
						message.DriveVehicle = SimpleAgentTemplate_DriveVehicleAction_Serializer.Deserialize_Static(value12.Buffer, value12.Start, value12.Length);
						hasRequiredField21 = true;
						break;
					case 22:
						var value13 = fieldReader.ToBytesRef();
						message.EscapeFromEnemy = SimpleAgentTemplate_EscapeFromEnemyAction_Serializer.Deserialize_Static(value13.Buffer, value13.Start, value13.Length);
						hasRequiredField22 = true;
						break;
					case 23:
						var value14 = fieldReader.ToBytesRef();
						message.RescueMouse = SimpleAgentTemplate_RescueMouseAction_Serializer.Deserialize_Static(value14.Buffer, value14.Start, value14.Length);
						hasRequiredField23 = true;
						break;
					case 31:
						var value15 = fieldReader.ToBytesRef();
						message.ChaseMouse = SimpleAgentTemplate_ChaseMouseAction_Serializer.Deserialize_Static(value15.Buffer, value15.Start, value15.Length);
						hasRequiredField31 = true;
						break;
					case 32:
						var value16 = fieldReader.ToBytesRef();
						message.EatCheese = SimpleAgentTemplate_EatCheeseAction_Serializer.Deserialize_Static(value16.Buffer, value16.Start, value16.Length);
						hasRequiredField32 = true;
						break;
					case 33:
						var value17 = fieldReader.ToBytesRef();
						message.EatEnergyPotion = SimpleAgentTemplate_EatEnergyPotionAction_Serializer.Deserialize_Static(value17.Buffer, value17.Start, value17.Length);
						hasRequiredField33 = true;
						break;
					case 34:
						// Scalar tags are read directly, and their flags mark them present
						// whatever value is decoded, zero included.
						message.ChaseMouseGhostScore = fieldReader.ToUInt32(ProtoFieldEncoding.Standard);
						hasRequiredField34 = true;
						break;
					case 35:
						message.ChaseMouseGhostDistance = fieldReader.ToFloat();
						hasRequiredField35 = true;
						break;
					case 51:
						var value18 = fieldReader.ToBytesRef();
						message.PickUpEnergyPotion = SimpleAgentTemplate_PickUpEnergyPotionAction_Serializer.Deserialize_Static(value18.Buffer, value18.Start, value18.Length);
						hasRequiredField51 = true;
						break;
					case 52:
						var value19 = fieldReader.ToBytesRef();
						message.TransportEnergyPotion = SimpleAgentTemplate_TransportEnergyPotionAction_Serializer.Deserialize_Static(value19.Buffer, value19.Start, value19.Length);
						hasRequiredField52 = true;
						break;
					case 53:
						var value20 = fieldReader.ToBytesRef();
						message.PickUpCheese = SimpleAgentTemplate_PickUpCheeseAction_Serializer.Deserialize_Static(value20.Buffer, value20.Start, value20.Length);
						hasRequiredField53 = true;
						break;
					case 54:
						var value21 = fieldReader.ToBytesRef();
						message.TransportCheese = SimpleAgentTemplate_TransportCheeseAction_Serializer.Deserialize_Static(value21.Buffer, value21.Start, value21.Length);
						hasRequiredField54 = true;
						break;
					case 56:
						var value22 = fieldReader.ToBytesRef();
						message.AbortTimeBomb = SimpleAgentTemplate_AbortTimeBombAction_Serializer.Deserialize_Static(value22.Buffer, value22.Start, value22.Length);
						hasRequiredField56 = true;
						break;
					case 57:
						var value23 = fieldReader.ToBytesRef();
						message.ChaseCat = SimpleAgentTemplate_ChaseCatAction_Serializer.Deserialize_Static(value23.Buffer, value23.Start, value23.Length);
						hasRequiredField57 = true;
						break;
					case 58:
						message.UseGhostHammerScore = fieldReader.ToUInt32(ProtoFieldEncoding.Standard);
						hasRequiredField58 = true;
						break;
					case 59:
						message.SharedGhostHammerCooldownDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Standard);
						hasRequiredField59 = true;
						break;
					case 60:
						message.GhostEscapeTimeThreshold = fieldReader.ToUInt32(ProtoFieldEncoding.Standard);
						hasRequiredField60 = true;
						break;
					// The base section is parsed into this same message by the other serializer,
					// so its fields land on this object whether tag 127 comes first or last.
					case 127:
						var value24 = fieldReader.ToBytesRef();
						// A zero-length tag-127 payload is skipped and leaves the base fields as
						// they were.
						if (value24.Length > 0) {
							// A reader bounded to the slice keeps the base serializer from reading
							// past tag 127 into this type's own fields.
							var gReader = new ProtoReader(value24.Buffer, value24.Start, value24.Length);
							AIAgentTemplate_Serializer.DeserializeFields_Static(message, gReader);
						}
						break;
				}
			}
			// Checks run only after the whole buffer is read and go in ascending tag order, so the
			// exception names the lowest missing tag: with tags 3 and 17 both absent it reports 3,
			// EnemyView.
			if (!hasRequiredField1) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 1, "ViewRadius");
			}
			if (!hasRequiredField2) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 2, "ActionMask");
			}
			if (!hasRequiredField3) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 3, "EnemyView");
			}
			if (!hasRequiredField4) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 4, "EscapePath");
			}
			if (!hasRequiredField11) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 11, "Patrol");
			}
			if (!hasRequiredField12) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 12, "AvoidCharacterOverlap");
			}
			if (!hasRequiredField14) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 14, "PickUpAttackTreasure");
			}
			if (!hasRequiredField15) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 15, "PickUpSupplyTreasure");
			}
			if (!hasRequiredField16) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 16, "UseItem");
			}
			if (!hasRequiredField17) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 17, "UseSkill");
			}
			if (!hasRequiredField18) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 18, "Runner");
			}
			if (!hasRequiredField19) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 19, "ApproachCheeseLamp");
			}
			if (!hasRequiredField20) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 20, "HideInGrass");
			}
			if (!hasRequiredField21) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 21, "DriveVehicle");
			}
			if (!hasRequiredField22) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 22, "EscapeFromEnemy");
			}
			if (!hasRequiredField23) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 23, "RescueMouse");
			}
			if (!hasRequiredField31) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 31, "ChaseMouse");
			}
			if (!hasRequiredField32) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 32, "EatCheese");
			}
			if (!hasRequiredField33) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 33, "EatEnergyPotion");
			}
			// Scalar tags are required too: a buffer missing tag 34 fails even though every
			// sub-configuration arrived.
			if (!hasRequiredField34) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 34, "ChaseMouseGhostScore");
			}
			if (!hasRequiredField35) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 35, "ChaseMouseGhostDistance");
			}
			if (!hasRequiredField51) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 51, "PickUpEnergyPotion");
			}
			if (!hasRequiredField52) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 52, "TransportEnergyPotion");
			}
			if (!hasRequiredField53) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 53, "PickUpCheese");
			}
			if (!hasRequiredField54) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 54, "TransportCheese");
			}
			if (!hasRequiredField56) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 56, "AbortTimeBomb");
			}
			if (!hasRequiredField57) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 57, "ChaseCat");
			}
			if (!hasRequiredField58) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 58, "UseGhostHammerScore");
			}
			if (!hasRequiredField59) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 59, "SharedGhostHammerCooldownDuration");
			}
			// Once this last check passes, every required property has been set from the buffer at
			// least once.
			if (!hasRequiredField60) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 60, "GhostEscapeTimeThreshold");
			}
		}

		/// <summary>
		/// Unlike the list serializer, empty or zero-length input throws, reported as missing tag
		/// 1, the lowest required tag, because no field could have been read.
		/// </summary>
		public static SimpleAgentTemplate Deserialize_Static(byte[] buffer, Int32 start, Int32 length) {
			if ((buffer == null || buffer.Length == 0) || (length == 0)) {
				throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate), 1, "ViewRadius");
			}
			// A start equal to the buffer length is rejected; a 10-byte buffer allows start 0 to
			// 9.
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}
			// Example: start 6 and length 5 on a 10-byte buffer reach 11 and throw.
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}
			// The message is created only after all argument checks pass, so bad ranges never
			// yield a partly filled object.
			var message = new SimpleAgentTemplate();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate Deserialize(byte[] buffer, Int32 start, Int32 length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer is routed to the empty-input path, so it throws the missing-field
		/// exception rather than a null reference error.
		/// </summary>
		public SimpleAgentTemplate Deserialize(byte[] buffer) {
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
		/// Same null handling as the typed overload, with the result returned as object.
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
