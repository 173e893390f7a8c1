/*
 * Converts a BattleConfig to and from a tagged binary encoding built with ProtoSharp's ProtoWriter
 * and ProtoReader. Serialize_Static writes each scalar, string and nested message under its own
 * numeric tag in ascending order. It hands nested messages to their own serializers and rejects
 * null required references before any bytes are returned. Deserialize_Static checks the buffer
 * bounds, creates an empty BattleConfig and passes it to DeserializeFields_Static. That method
 * sets properties per tag, gathers repeated tags into lists, then throws for the lowest required
 * tag it did not see. The instance, object and interface methods all forward to these static
 * methods, so no state is kept between calls.
 */
using Brivabex.Protocol.Battle;
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
	/// <summary>
	/// Serializer for BattleConfig whose members all forward to static methods; the class declares
	/// no instance fields, so the shared Instance and any newly constructed instance behave
	/// identically.
	/// </summary>
	public class BattleConfig_Serializer : IProtoSerializer<BattleConfig>, IProtoSerializer, IProtoMetaProvider
	{
		/// <summary>
		/// Shared instance for callers that need an object implementing the serializer interfaces;
		/// it carries no state of its own because the class has no instance fields.
		/// </summary>
		public static readonly BattleConfig_Serializer Instance = new BattleConfig_Serializer();
		/// <summary>
		/// Instance view of MetaId_Static, exposed through the meta-provider interface; every
		/// instance returns the same Guid.
		/// </summary>
		public Guid MetaId
		{
			get
			{
				return MetaId_Static;
			}
		}

		/// <summary>
		/// Instance view of MetaData_Static, which is initialized to null and is readonly with no
		/// static constructor assigning it, so this property returns null.
		/// </summary>
		public byte[] MetaData
		{
			get
			{
				return MetaData_Static;
			}
		}
		/// <summary>
		/// Forwards ReferenceMetaProviders_Static, which is null, so a caller iterating this
		/// property receives null rather than an empty array.
		/// </summary>
		public IProtoMetaProvider[] ReferenceMetaProviders
		{
			get
			{
				return ReferenceMetaProviders_Static;
			}
		}
		/// <summary>
		/// Fixed identifier returned by MetaId; being static readonly, it is the same value for
		/// every instance and every call.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("36ae5823-220e-3163-aa00-51f8a56e265d");
		/// <summary>
		/// The remaining two metadata values stay null, since readonly fields can be set only by
		/// their initializer or a static constructor and this class declares none.
		/// </summary>
		public static readonly byte[] MetaData_Static = null;
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		/// <summary>
		/// Encodes a BattleConfig into a new byte array. Fields are written in ascending tag order.
		/// Value-typed fields are written unconditionally, each required reference field is
		/// null-checked just before its write, and each repeated field is written as one record per
		/// element. Nested messages are encoded by their own Serialize_Static into a byte array,
		/// which is then written as a bytes field. The encoding chosen for each tag here must match
		/// the read used for the same tag in DeserializeFields_Static, or the value will not
		/// round-trip.
		/// </summary>
		public static byte[] Serialize_Static(BattleConfig message)
		{
			// Rejecting null before a writer exists gives an ArgumentNullException;
			// SerializeObject_Static and both Serialize overloads all reach this same check.
			if (message == null)
			{
				throw new System.ArgumentNullException("message");
			}
			// The writer is local to this call, so when a later required-field check throws, the
			// partially written fields are dropped with it and no partial byte array reaches the
			// caller.
			var writer = new ProtoWriter();
			// Unsigned integer fields are written with ProtoFieldEncoding.Fixed throughout this
			// method, and the decoder reads each one back with ToUInt32(ProtoFieldEncoding.Fixed);
			// changing the encoding on one side only would make that tag decode incorrectly.
			writer.WriteUInt32(1, message.GameTotalDuration, ProtoFieldEncoding.Fixed);
			// Float fields pass no encoding argument here and are read back with ToFloat, so the
			// two sides stay paired without an explicit encoding choice.
			writer.WriteFloat(2, message.MinCharacterMaxSpeed);
			writer.WriteFloat(3, message.MaxCharacterMaxSpeed);
			// Tag numbers are not contiguous: 4 and 9 are skipped here, and the decoder's switch
			// has no case for them, so neither side gives them meaning.
			writer.WriteFloat(5, message.BaseCharacterMomentumAcceleration);
			writer.WriteFloat(6, message.MinCharacterMomentumAcceleration);
			writer.WriteFloat(7, message.MaxCharacterMomentumAcceleration);
			writer.WriteFloat(8, message.CharacterViewRadius);
			writer.WriteFloat(10, message.EnermyWarningRadius);
			writer.WriteFloat(11, message.FootprintDistance);
			// Value-typed properties cannot be null, so only reference-typed required fields get a
			// check. A null PlayerScores aborts with ProtoMissingRequiredFieldException naming tag
			// 12, the same exception and tag the decoder raises when tag 12 is absent, so both
			// directions report a missing field the same way.
			if (message.PlayerScores == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 12, "PlayerScores");
			}
			// The nested list is encoded to its own byte array first and then stored as a single
			// bytes field under tag 12; the decoder reverses this with ToBytesRef and
			// PlayerScoreTemplateList_Serializer.Deserialize_Static on the referenced slice.
			writer.WriteBytes(12, PlayerScoreTemplateList_Serializer.Serialize_Static(message.PlayerScores));
			// Tag 13 directly follows the nested PlayerScores bytes; fields of different kinds can
			// be interleaved because each record carries its own tag.
			writer.WriteUInt32(13, message.ServerSimulatorDeltaTime, ProtoFieldEncoding.Fixed);
			writer.WriteFloat(14, message.PositionErrorTolerance);
			writer.WriteFloat(15, message.RotationAngleErrorTolerance);
			writer.WriteUInt32(16, message.PredictionConvergenceTime, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(17, message.MaxCollisionSolveSteps, ProtoFieldEncoding.Fixed);
			writer.WriteFloat(18, message.CharacterMinSlideMovingAngle);
			writer.WriteFloat(20, message.CheeseDecelertion);
			writer.WriteFloat(21, message.AbortCheeseTransportThrowDistance);
			writer.WriteFloat(22, message.AbortCheeseTransportThrowAngle);
			// A required string only has to be non-null: an empty string passes this check and is
			// written like any other value.
			if (message.AttackCooldownBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 23, "AttackCooldownBuffTemplateId");
			}
			// String fields are written with LengthDelimited encoding and read back with
			// ToString(ProtoFieldEncoding.LengthDelimited) for the same tag in the decoder.
			writer.WriteString(23, message.AttackCooldownBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			writer.WriteUInt32(24, message.AttackCooldownDuration, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(26, message.ChooseCharacterDuration, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(27, message.PlayerConnectionDuration, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(28, message.SpawnPositionAttemptWarningThreshold, ProtoFieldEncoding.Fixed);
			if (message.InvincibleBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 29, "InvincibleBuffTemplateId");
			}
			writer.WriteString(29, message.InvincibleBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			writer.WriteFloat(30, message.MaxVehicleDriverColliderRadius);
			writer.WriteUInt32(31, message.PositionRouteSavingInterval, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(32, message.PositionRouteExpireTime, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(33, message.EventDetectInterval, ProtoFieldEncoding.Fixed);
			if (message.MiniMapVisibleBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 34, "MiniMapVisibleBuffTemplateId");
			}
			writer.WriteString(34, message.MiniMapVisibleBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			writer.WriteUInt32(35, message.ClientMoveInputChangeDuration, ProtoFieldEncoding.Fixed);
			writer.WriteFloat(36, message.InputAngleErrorTolerance);
			writer.WriteFloat(37, message.InputMagnitudeErrorTolerance);
			writer.WriteUInt32(38, message.MaxAuthoritativeTimelineDuration, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(39, message.MaxPredictiveTimelineDuration, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(41, message.ServerReplayFullSyncFrameSaveInterval, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(42, message.CheeseTransportCompletedBuffTime, ProtoFieldEncoding.Fixed);
			// The only bool in the message; on decoding, its presence flag is set whenever tag 43
			// is read, whatever value it decodes to.
			writer.WriteBool(43, message.EnableCharacterAIForDisconnectedPlayers);
			writer.WriteFloat(44, message.IceFloorCharacterSkateMomentumAccelerationOffset);
			writer.WriteFloat(45, message.IceFloorCharacterMaxSpeedOffset);
			writer.WriteFloat(46, message.IceFloorCharacterBounceMaxSpeed);
			writer.WriteFloat(47, message.IceBounceVelocityCoefficient);
			writer.WriteFloat(48, message.IceFloorVehicleMomentumAccelerationOffset);
			writer.WriteFloat(49, message.IceFloorVehicleMaxSpeedOffset);
			// Tags 50 and 52 are skipped as well; only numbers listed both here and in the
			// decoder's switch carry data.
			writer.WriteUInt32(51, message.MimicDeathDuration, ProtoFieldEncoding.Fixed);
			writer.WriteFloat(53, message.MinCharacterBounceVelocityCoefficient);
			writer.WriteFloat(54, message.MaxCharacterBounceVelocityCoefficient);
			writer.WriteFloat(55, message.BaseCharacterBounceMaxSpeed);
			writer.WriteFloat(56, message.MinCharacterBounceMaxSpeed);
			writer.WriteFloat(57, message.MaxCharacterBounceMaxSpeed);
			writer.WriteUInt32(58, message.TrainingBattleTotalDuration, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(60, message.GameStartCountdownDuration, ProtoFieldEncoding.Fixed);
			if (message.MouseRespawnBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 61, "MouseRespawnBuffTemplateId");
			}
			writer.WriteString(61, message.MouseRespawnBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			writer.WriteUInt32(62, message.MouseRespawnBuffDuration, ProtoFieldEncoding.Fixed);
			writer.WriteFloat(63, message.MinCharacterViewRadius);
			writer.WriteFloat(64, message.MaxCharacterViewRadius);
			if (message.KnockbackBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 65, "KnockbackBuffTemplateId");
			}
			writer.WriteString(65, message.KnockbackBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			if (message.InspirationSkillTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 66, "InspirationSkillTemplateId");
			}
			writer.WriteString(66, message.InspirationSkillTemplateId, ProtoFieldEncoding.LengthDelimited);
			if (message.InspirationFriendsBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 67, "InspirationFriendsBuffTemplateId");
			}
			writer.WriteString(67, message.InspirationFriendsBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			writer.WriteUInt32(68, message.ChooseCharacterCountdownDuration, ProtoFieldEncoding.Fixed);
			if (message.LuckyCloverBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 69, "LuckyCloverBuffTemplateId");
			}
			writer.WriteString(69, message.LuckyCloverBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			if (message.SkillPillBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 70, "SkillPillBuffTemplateId");
			}
			writer.WriteString(70, message.SkillPillBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			if (message.EnergyCookieBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 71, "EnergyCookieBuffTemplateId");
			}
			writer.WriteString(71, message.EnergyCookieBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			writer.WriteUInt32(72, message.QuickChatCooldownDuration, ProtoFieldEncoding.Fixed);
			// A repeated field is optional as a whole: a null array writes nothing and is not an
			// error. On decoding, an absent tag yields an empty array, so a null
			// QuickChatMessageTeams comes back as a zero-length array rather than null.
			if (message.QuickChatMessageTeams != null)
			{
				// Each element becomes its own tag-73 record, in array order; an array of three
				// teams produces three tag-73 bytes fields, which the decoder appends to a list in
				// the order they are read.
				for (int index = 0; index < message.QuickChatMessageTeams.Length; index++)
				{
				BattleConfig.QuickChatMessageTeam subValue = message.QuickChatMessageTeams[index];
				// A null element inside a non-null array is rejected with ProtoNullValueException,
				// a different exception from the missing-field one used for required single
				// fields.
				if (subValue == null)
				{
					throw new ProtoNullValueException();
				}
				// Each team is encoded separately by its own serializer before being written,
				// mirroring the per-record decode at tag 73.
				writer.WriteBytes(73, BattleConfig_QuickChatMessageTeam_Serializer.Serialize_Static(subValue));
				}
			}
			// Unlike the repeated fields around it, PickableItemWeights is a single required
			// nested message: a null here fails the same way as a missing tag 75 on decode.
			if (message.PickableItemWeights == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 75, "PickableItemWeights");
			}
			// Encoded by BattleConfig_PickableItemWeightList_Serializer and read back at tag 75 by
			// that serializer's Deserialize_Static on the embedded slice.
			writer.WriteBytes(75, BattleConfig_PickableItemWeightList_Serializer.Serialize_Static(message.PickableItemWeights));
			writer.WriteUInt32(76, message.APStandRecoveryDelayDuration, ProtoFieldEncoding.Fixed);
			if (message.RollingBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 77, "RollingBuffTemplateId");
			}
			writer.WriteString(77, message.RollingBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			writer.WriteUInt32(78, message.RollingMaxDelayDuration, ProtoFieldEncoding.Fixed);
			// Tags 79 to 82 are unused, and 86 is skipped between the next fields; the decoder has
			// no cases for them either.
			writer.WriteUInt32(83, message.GrassHideDelay, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(84, message.MouseGhostPrepareDuration, ProtoFieldEncoding.Fixed);
			writer.WriteFloat(85, message.MouseGhostMaxSpeed);
			writer.WriteUInt32(87, message.MouseGhostHammerPrepareDuration, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(88, message.MouseGhostHammerReleaseDuration, ProtoFieldEncoding.Fixed);
			writer.WriteFloat(89, message.MouseGhostHammerDistance);
			if (message.MouseGhostHammerStunBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 90, "MouseGhostHammerStunBuffTemplateId");
			}
			writer.WriteString(90, message.MouseGhostHammerStunBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			writer.WriteUInt32(91, message.MouseGhostHammerBuffDuration, ProtoFieldEncoding.Fixed);
			// String lists follow the same pattern as the message lists: a null array contributes
			// no records, and each element is written as a separate tag-92 string in array order.
			if (message.GrassUnhidableBuffTemplateIds != null)
			{
				for (int index = 0; index < message.GrassUnhidableBuffTemplateIds.Length; index++)
				{
				string subValue = message.GrassUnhidableBuffTemplateIds[index];
				writer.WriteString(92, subValue, ProtoFieldEncoding.LengthDelimited);
				}
			}
			// Tag 93 follows the string list at 92 with no separator; list records and scalar
			// records are told apart by tag alone.
			writer.WriteUInt32(93, message.MaxPickableEnergyPotionCount, ProtoFieldEncoding.Fixed);
			writer.WriteFloat(94, message.EnergyPotionDeathDropRate);
			writer.WriteFloat(95, message.EnergyPotionDeathDropRadius);
			// Tags 96 and 97 are two independent string lists whose records differ only by tag, so
			// swapping the tag numbers on one side would swap the lists after decoding.
			if (message.ImmuneGhostHammerBuffSkills != null)
			{
				for (int index = 0; index < message.ImmuneGhostHammerBuffSkills.Length; index++)
				{
				string subValue = message.ImmuneGhostHammerBuffSkills[index];
				writer.WriteString(96, subValue, ProtoFieldEncoding.LengthDelimited);
				}
			}
			if (message.GhostHammerInterruptSkills != null)
			{
				for (int index = 0; index < message.GhostHammerInterruptSkills.Length; index++)
				{
				string subValue = message.GhostHammerInterruptSkills[index];
				writer.WriteString(97, subValue, ProtoFieldEncoding.LengthDelimited);
				}
			}
			// Gameplays holds nested messages, so, as at tag 73, each element is serialized
			// separately and a null element throws ProtoNullValueException.
			if (message.Gameplays != null)
			{
				for (int index = 0; index < message.Gameplays.Length; index++)
				{
				GameplayTemplate subValue = message.Gameplays[index];
				if (subValue == null)
				{
					throw new ProtoNullValueException();
				}
				writer.WriteBytes(99, GameplayTemplate_Serializer.Serialize_Static(subValue));
				}
			}
			// Tombstone is a required string rather than a nested message; it is null-checked and
			// written as a length-delimited string under tag 101.
			if (message.Tombstone == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 101, "Tombstone");
			}
			writer.WriteString(101, message.Tombstone, ProtoFieldEncoding.LengthDelimited);
			writer.WriteUInt32(102, message.MouseGhostAppearDuration, ProtoFieldEncoding.Fixed);
			// Tutorial is required; its serializer is reached through the Tutorials qualifier, and
			// the decoder at tag 103 uses the same qualified name.
			if (message.Tutorial == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 103, "Tutorial");
			}
			writer.WriteBytes(103, Tutorials.TutorialChapterTemplateList_Serializer.Serialize_Static(message.Tutorial));
			if (message.SmokeUnhidableBuffTemplateIds != null)
			{
				for (int index = 0; index < message.SmokeUnhidableBuffTemplateIds.Length; index++)
				{
				string subValue = message.SmokeUnhidableBuffTemplateIds[index];
				writer.WriteString(104, subValue, ProtoFieldEncoding.LengthDelimited);
				}
			}
			// MimicBuffTemplateId at 105 and its duration at 106 are checked and written
			// independently; any duration is accepted alongside a non-null id.
			if (message.MimicBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 105, "MimicBuffTemplateId");
			}
			writer.WriteString(105, message.MimicBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			writer.WriteUInt32(106, message.MimicBuffDuration, ProtoFieldEncoding.Fixed);
			if (message.EnergyCookieHoldingBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 107, "EnergyCookieHoldingBuffTemplateId");
			}
			writer.WriteString(107, message.EnergyCookieHoldingBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			// Tags 108 and 109 are written back to back as separate string lists; a null array for
			// either simply omits its records.
			if (message.TrainingCatAIs != null)
			{
				for (int index = 0; index < message.TrainingCatAIs.Length; index++)
				{
				string subValue = message.TrainingCatAIs[index];
				writer.WriteString(108, subValue, ProtoFieldEncoding.LengthDelimited);
				}
			}
			if (message.TrainingMouseAIs != null)
			{
				for (int index = 0; index < message.TrainingMouseAIs.Length; index++)
				{
				string subValue = message.TrainingMouseAIs[index];
				writer.WriteString(109, subValue, ProtoFieldEncoding.LengthDelimited);
				}
			}
			writer.WriteUInt32(110, message.MouseGhostDisappearDuration, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(111, message.CatDeathDuration, ProtoFieldEncoding.Fixed);
			// MediumCheese is a required string; CheeseWeights right after it is a required nested
			// list written as one bytes field.
			if (message.MediumCheese == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 112, "MediumCheese");
			}
			writer.WriteString(112, message.MediumCheese, ProtoFieldEncoding.LengthDelimited);
			// CheeseWeights is the last nested message written; like PlayerScores,
			// PickableItemWeights and Tutorial, it is required and null-checked.
			if (message.CheeseWeights == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 113, "CheeseWeights");
			}
			writer.WriteBytes(113, BattleConfig_CheeseWeightList_Serializer.Serialize_Static(message.CheeseWeights));
			writer.WriteUInt32(114, message.OpenTreasureHoldTime, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(115, message.PlayerReadyDuration, ProtoFieldEncoding.Fixed);
			if (message.SafetyAreaBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 116, "SafetyAreaBuffTemplateId");
			}
			writer.WriteString(116, message.SafetyAreaBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			// Three floats in a row; floats have no null state, so no check precedes them.
			writer.WriteFloat(117, message.SafetyAreaRadius);
			writer.WriteFloat(118, message.SafetyOffsetX);
			writer.WriteFloat(119, message.SafetyOffsetY);
			if (message.CatRespawnBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 120, "CatRespawnBuffTemplateId");
			}
			writer.WriteString(120, message.CatRespawnBuffTemplateId, ProtoFieldEncoding.LengthDelimited);
			writer.WriteUInt32(121, message.CatRespawnBuffDuration, ProtoFieldEncoding.Fixed);
			// Tags from 122 on are unsigned values written with Fixed encoding like the earlier
			// ones; tag 127 and the range 131 to 139 are unused, and the decoder has no cases for
			// them.
			writer.WriteUInt32(122, message.MaxCharacterMaxAP, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(123, message.MaxCharacterStandAPRecoverySpeed, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(124, message.MaxCharacterMoveAPRecoverySpeed, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(125, message.MaxCharacterMaxPickableEnergyPotionCount, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(126, message.MaxCharacterEatSpeed, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(128, message.MaxCharacterMaxHP, ProtoFieldEncoding.Fixed);
			writer.WriteFloat(129, message.MaxCharacterRollingMaxDistance);
			writer.WriteFloat(130, message.MaxCharacterRunningMaxSpeedOffset);
			writer.WriteFloat(140, message.MinCharacterTransportCheeseSpeedOffset);
			writer.WriteFloat(141, message.MaxCharacterTransportCheeseSpeedOffset);
			writer.WriteFloat(142, message.MaxCharacterCharacterPerceiveRadius);
			writer.WriteUInt32(143, message.MaxMouseIncreaseGhostHammerStunDuration, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(144, message.MaxCatDecreaseGhostHammerStunDuration, ProtoFieldEncoding.Fixed);
			writer.WriteUInt32(145, message.MaxMouseDecreaseTombstoneEnergy, ProtoFieldEncoding.Fixed);
			writer.WriteFloat(146, message.MaxRollingNoConsumeAP);
			writer.WriteUInt32(147, message.MinMouseGhostHammerBuffDuration, ProtoFieldEncoding.Fixed);
			// AttackTag and BubbleSkillTemplateId are the last two required strings; a null in
			// either throws after every earlier field has already gone into the discarded writer.
			if (message.AttackTag == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 148, "AttackTag");
			}
			writer.WriteString(148, message.AttackTag, ProtoFieldEncoding.LengthDelimited);
			if (message.BubbleSkillTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 149, "BubbleSkillTemplateId");
			}
			writer.WriteString(149, message.BubbleSkillTemplateId, ProtoFieldEncoding.LengthDelimited);
			// Converts the accumulated fields into the returned array. It is reached only when
			// each required reference field was non-null and each element of the message-typed
			// arrays was non-null.
			return writer.ToBytesBuffer();
		}

		/// <summary>
		/// Untyped entry point: a null argument casts to a null BattleConfig and then fails with
		/// ArgumentNullException in Serialize_Static, while an object of an unrelated type fails at
		/// the cast with InvalidCastException.
		/// </summary>
		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((BattleConfig)message);
		}
		/// <summary>
		/// Typed instance form required by IProtoSerializer&lt;BattleConfig&gt;; it adds no
		/// behavior of its own.
		/// </summary>
		public byte[] Serialize(BattleConfig message)
		{
			return Serialize_Static(message);
		}
		/// <summary>
		/// Explicit implementation of the non-generic interface, reachable only through an
		/// IProtoSerializer reference; the cast behaves as in SerializeObject_Static.
		/// </summary>
		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((BattleConfig)message);
		}

		/// <summary>
		/// Fills an existing BattleConfig from the fields yielded by reader. In a single pass it
		/// tracks a presence flag per required field and a list per repeated field. After the pass
		/// it copies the lists into arrays and checks the flags in tag order. The message is
		/// changed as fields arrive, so when a required tag is missing the object is left partly
		/// filled at the moment of the exception. Deserialize_Static passes a fresh object, which
		/// is then simply dropped.
		/// </summary>
		public static void DeserializeFields_Static(BattleConfig message, ProtoReader reader)
		{
			// Each flag is set when its tag is read, independent of the decoded value, so a
			// decoded 0, false or empty string still counts as present.
			bool hasGameTotalDuration_Field = false;
			bool hasMinCharacterMaxSpeed_Field = false;
			bool hasMaxCharacterMaxSpeed_Field = false;
			bool hasBaseCharacterMomentumAcceleration_Field = false;
			bool hasMinCharacterMomentumAcceleration_Field = false;
			bool hasMaxCharacterMomentumAcceleration_Field = false;
			bool hasCharacterViewRadius_Field = false;
			bool hasEnermyWarningRadius_Field = false;
			bool hasFootprintDistance_Field = false;
			bool hasPlayerScores_Field = false;
			bool hasServerSimulatorDeltaTime_Field = false;
			bool hasPositionErrorTolerance_Field = false;
			bool hasRotationAngleErrorTolerance_Field = false;
			bool hasPredictionConvergenceTime_Field = false;
			bool hasMaxCollisionSolveSteps_Field = false;
			bool hasCharacterMinSlideMovingAngle_Field = false;
			bool hasCheeseDecelertion_Field = false;
			bool hasAbortCheeseTransportThrowDistance_Field = false;
			bool hasAbortCheeseTransportThrowAngle_Field = false;
			bool hasAttackCooldownBuffTemplateId_Field = false;
			bool hasAttackCooldownDuration_Field = false;
			bool hasChooseCharacterDuration_Field = false;
			bool hasPlayerConnectionDuration_Field = false;
			bool hasSpawnPositionAttemptWarningThreshold_Field = false;
			bool hasInvincibleBuffTemplateId_Field = false;
			bool hasMaxVehicleDriverColliderRadius_Field = false;
			bool hasPositionRouteSavingInterval_Field = false;
			bool hasPositionRouteExpireTime_Field = false;
			bool hasEventDetectInterval_Field = false;
			bool hasMiniMapVisibleBuffTemplateId_Field = false;
			bool hasClientMoveInputChangeDuration_Field = false;
			bool hasInputAngleErrorTolerance_Field = false;
			bool hasInputMagnitudeErrorTolerance_Field = false;
			bool hasMaxAuthoritativeTimelineDuration_Field = false;
			bool hasMaxPredictiveTimelineDuration_Field = false;
			bool hasServerReplayFullSyncFrameSaveInterval_Field = false;
			bool hasCheeseTransportCompletedBuffTime_Field = false;
			bool hasEnableCharacterAIForDisconnectedPlayers_Field = false;
			bool hasIceFloorCharacterSkateMomentumAccelerationOffset_Field = false;
			bool hasIceFloorCharacterMaxSpeedOffset_Field = false;
			bool hasIceFloorCharacterBounceMaxSpeed_Field = false;
			bool hasIceBounceVelocityCoefficient_Field = false;
			bool hasIceFloorVehicleMomentumAccelerationOffset_Field = false;
			bool hasIceFloorVehicleMaxSpeedOffset_Field = false;
			bool hasMimicDeathDuration_Field = false;
			bool hasMinCharacterBounceVelocityCoefficient_Field = false;
			bool hasMaxCharacterBounceVelocityCoefficient_Field = false;
			bool hasBaseCharacterBounceMaxSpeed_Field = false;
			bool hasMinCharacterBounceMaxSpeed_Field = false;
			bool hasMaxCharacterBounceMaxSpeed_Field = false;
			bool hasTrainingBattleTotalDuration_Field = false;
			bool hasGameStartCountdownDuration_Field = false;
			bool hasMouseRespawnBuffTemplateId_Field = false;
			bool hasMouseRespawnBuffDuration_Field = false;
			bool hasMinCharacterViewRadius_Field = false;
			bool hasMaxCharacterViewRadius_Field = false;
			bool hasKnockbackBuffTemplateId_Field = false;
			bool hasInspirationSkillTemplateId_Field = false;
			bool hasInspirationFriendsBuffTemplateId_Field = false;
			bool hasChooseCharacterCountdownDuration_Field = false;
			bool hasLuckyCloverBuffTemplateId_Field = false;
			bool hasSkillPillBuffTemplateId_Field = false;
			bool hasEnergyCookieBuffTemplateId_Field = false;
			bool hasQuickChatCooldownDuration_Field = false;
			// Repeated fields need no flag: each gets a growing list instead, and an absent tag
			// just leaves its list empty.
			ICollection<BattleConfig.QuickChatMessageTeam> QuickChatMessageTeams_Collection = new List<BattleConfig.QuickChatMessageTeam>();
			bool hasPickableItemWeights_Field = false;
			bool hasAPStandRecoveryDelayDuration_Field = false;
			bool hasRollingBuffTemplateId_Field = false;
			bool hasRollingMaxDelayDuration_Field = false;
			bool hasGrassHideDelay_Field = false;
			bool hasMouseGhostPrepareDuration_Field = false;
			bool hasMouseGhostMaxSpeed_Field = false;
			bool hasMouseGhostHammerPrepareDuration_Field = false;
			bool hasMouseGhostHammerReleaseDuration_Field = false;
			bool hasMouseGhostHammerDistance_Field = false;
			bool hasMouseGhostHammerStunBuffTemplateId_Field = false;
			bool hasMouseGhostHammerBuffDuration_Field = false;
			ICollection<string> GrassUnhidableBuffTemplateIds_Collection = new List<string>();
			bool hasMaxPickableEnergyPotionCount_Field = false;
			bool hasEnergyPotionDeathDropRate_Field = false;
			bool hasEnergyPotionDeathDropRadius_Field = false;
			ICollection<string> ImmuneGhostHammerBuffSkills_Collection = new List<string>();
			ICollection<string> GhostHammerInterruptSkills_Collection = new List<string>();
			ICollection<GameplayTemplate> Gameplays_Collection = new List<GameplayTemplate>();
			bool hasTombstone_Field = false;
			bool hasMouseGhostAppearDuration_Field = false;
			bool hasTutorial_Field = false;
			ICollection<string> SmokeUnhidableBuffTemplateIds_Collection = new List<string>();
			bool hasMimicBuffTemplateId_Field = false;
			bool hasMimicBuffDuration_Field = false;
			bool hasEnergyCookieHoldingBuffTemplateId_Field = false;
			ICollection<string> TrainingCatAIs_Collection = new List<string>();
			ICollection<string> TrainingMouseAIs_Collection = new List<string>();
			bool hasMouseGhostDisappearDuration_Field = false;
			bool hasCatDeathDuration_Field = false;
			bool hasMediumCheese_Field = false;
			bool hasCheeseWeights_Field = false;
			bool hasOpenTreasureHoldTime_Field = false;
			bool hasPlayerReadyDuration_Field = false;
			bool hasSafetyAreaBuffTemplateId_Field = false;
			bool hasSafetyAreaRadius_Field = false;
			bool hasSafetyOffsetX_Field = false;
			bool hasSafetyOffsetY_Field = false;
			bool hasCatRespawnBuffTemplateId_Field = false;
			bool hasCatRespawnBuffDuration_Field = false;
			bool hasMaxCharacterMaxAP_Field = false;
			bool hasMaxCharacterStandAPRecoverySpeed_Field = false;
			bool hasMaxCharacterMoveAPRecoverySpeed_Field = false;
			bool hasMaxCharacterMaxPickableEnergyPotionCount_Field = false;
			bool hasMaxCharacterEatSpeed_Field = false;
			bool hasMaxCharacterMaxHP_Field = false;
			bool hasMaxCharacterRollingMaxDistance_Field = false;
			bool hasMaxCharacterRunningMaxSpeedOffset_Field = false;
			bool hasMinCharacterTransportCheeseSpeedOffset_Field = false;
			bool hasMaxCharacterTransportCheeseSpeedOffset_Field = false;
			bool hasMaxCharacterCharacterPerceiveRadius_Field = false;
			bool hasMaxMouseIncreaseGhostHammerStunDuration_Field = false;
			bool hasMaxCatDecreaseGhostHammerStunDuration_Field = false;
			bool hasMaxMouseDecreaseTombstoneEnergy_Field = false;
			bool hasMaxRollingNoConsumeAP_Field = false;
			bool hasMinMouseGhostHammerBuffDuration_Field = false;
			bool hasAttackTag_Field = false;
			bool hasBubbleSkillTemplateId_Field = false;
			// Enumerating the reader yields one ProtoFieldReader per field record in the order the
			// records appear in the slice; a tag may appear more than once.
			foreach (ProtoFieldReader field in reader)
			{
				// The switch has no default branch, so records whose tags it does not list, such
				// as 4 or 9, pass without error. For single-valued tags a later record overwrites
				// an earlier one: if tag 1 arrives twice with 30 and then 60, GameTotalDuration
				// ends as 60.
				switch (field.Tag)
				{
				case 1:
					// Fixed here must match the encoding the writer used for tag 1.
					message.GameTotalDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasGameTotalDuration_Field = true;
					break;
				case 2:
					// Float tags are read with ToFloat, the counterpart of the writer's
					// WriteFloat.
					message.MinCharacterMaxSpeed = field.ToFloat();
					hasMinCharacterMaxSpeed_Field = true;
					break;
				case 3:
					message.MaxCharacterMaxSpeed = field.ToFloat();
					hasMaxCharacterMaxSpeed_Field = true;
					break;
				case 5:
					message.BaseCharacterMomentumAcceleration = field.ToFloat();
					hasBaseCharacterMomentumAcceleration_Field = true;
					break;
				case 6:
					message.MinCharacterMomentumAcceleration = field.ToFloat();
					hasMinCharacterMomentumAcceleration_Field = true;
					break;
				case 7:
					message.MaxCharacterMomentumAcceleration = field.ToFloat();
					hasMaxCharacterMomentumAcceleration_Field = true;
					break;
				case 8:
					message.CharacterViewRadius = field.ToFloat();
					hasCharacterViewRadius_Field = true;
					break;
				case 10:
					message.EnermyWarningRadius = field.ToFloat();
					hasEnermyWarningRadius_Field = true;
					break;
				case 11:
					message.FootprintDistance = field.ToFloat();
					hasFootprintDistance_Field = true;
					break;
				// ToBytesRef gives the buffer, start and length of the embedded record, and the
				// nested deserializer parses just that slice.
				case 12:
				{
					ProtoBufferRef subRef = field.ToBytesRef();
					// A second tag-12 record replaces the earlier PlayerScores rather than merging
					// with it.
					message.PlayerScores = PlayerScoreTemplateList_Serializer.Deserialize_Static(subRef.Buffer, subRef.Start, subRef.Length);
					hasPlayerScores_Field = true;
					}
					break;
				case 13:
					message.ServerSimulatorDeltaTime = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasServerSimulatorDeltaTime_Field = true;
					break;
				case 14:
					message.PositionErrorTolerance = field.ToFloat();
					hasPositionErrorTolerance_Field = true;
					break;
				case 15:
					message.RotationAngleErrorTolerance = field.ToFloat();
					hasRotationAngleErrorTolerance_Field = true;
					break;
				case 16:
					message.PredictionConvergenceTime = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasPredictionConvergenceTime_Field = true;
					break;
				case 17:
					message.MaxCollisionSolveSteps = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMaxCollisionSolveSteps_Field = true;
					break;
				case 18:
					message.CharacterMinSlideMovingAngle = field.ToFloat();
					hasCharacterMinSlideMovingAngle_Field = true;
					break;
				case 20:
					message.CheeseDecelertion = field.ToFloat();
					hasCheeseDecelertion_Field = true;
					break;
				case 21:
					message.AbortCheeseTransportThrowDistance = field.ToFloat();
					hasAbortCheeseTransportThrowDistance_Field = true;
					break;
				case 22:
					message.AbortCheeseTransportThrowAngle = field.ToFloat();
					hasAbortCheeseTransportThrowAngle_Field = true;
					break;
				case 23:
					// String tags decode with ToString(LengthDelimited); an empty string still
					// sets the flag and satisfies the required check later.
					message.AttackCooldownBuffTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasAttackCooldownBuffTemplateId_Field = true;
					break;
				case 24:
					message.AttackCooldownDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasAttackCooldownDuration_Field = true;
					break;
				case 26:
					message.ChooseCharacterDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasChooseCharacterDuration_Field = true;
					break;
				case 27:
					message.PlayerConnectionDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasPlayerConnectionDuration_Field = true;
					break;
				case 28:
					message.SpawnPositionAttemptWarningThreshold = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasSpawnPositionAttemptWarningThreshold_Field = true;
					break;
				case 29:
					message.InvincibleBuffTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasInvincibleBuffTemplateId_Field = true;
					break;
				case 30:
					message.MaxVehicleDriverColliderRadius = field.ToFloat();
					hasMaxVehicleDriverColliderRadius_Field = true;
					break;
				case 31:
					message.PositionRouteSavingInterval = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasPositionRouteSavingInterval_Field = true;
					break;
				case 32:
					message.PositionRouteExpireTime = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasPositionRouteExpireTime_Field = true;
					break;
				case 33:
					message.EventDetectInterval = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasEventDetectInterval_Field = true;
					break;
				case 34:
					message.MiniMapVisibleBuffTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasMiniMapVisibleBuffTemplateId_Field = true;
					break;
				case 35:
					message.ClientMoveInputChangeDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasClientMoveInputChangeDuration_Field = true;
					break;
				case 36:
					message.InputAngleErrorTolerance = field.ToFloat();
					hasInputAngleErrorTolerance_Field = true;
					break;
				case 37:
					message.InputMagnitudeErrorTolerance = field.ToFloat();
					hasInputMagnitudeErrorTolerance_Field = true;
					break;
				case 38:
					message.MaxAuthoritativeTimelineDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMaxAuthoritativeTimelineDuration_Field = true;
					break;
				case 39:
					message.MaxPredictiveTimelineDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMaxPredictiveTimelineDuration_Field = true;
					break;
				case 41:
					message.ServerReplayFullSyncFrameSaveInterval = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasServerReplayFullSyncFrameSaveInterval_Field = true;
					break;
				case 42:
					message.CheeseTransportCompletedBuffTime = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasCheeseTransportCompletedBuffTime_Field = true;
					break;
				case 43:
					// Tag 43 is the single bool; as with every flag, presence is recorded whatever
					// value ToBool returns.
					message.EnableCharacterAIForDisconnectedPlayers = field.ToBool();
					hasEnableCharacterAIForDisconnectedPlayers_Field = true;
					break;
				case 44:
					message.IceFloorCharacterSkateMomentumAccelerationOffset = field.ToFloat();
					hasIceFloorCharacterSkateMomentumAccelerationOffset_Field = true;
					break;
				case 45:
					message.IceFloorCharacterMaxSpeedOffset = field.ToFloat();
					hasIceFloorCharacterMaxSpeedOffset_Field = true;
					break;
				case 46:
					message.IceFloorCharacterBounceMaxSpeed = field.ToFloat();
					hasIceFloorCharacterBounceMaxSpeed_Field = true;
					break;
				case 47:
					message.IceBounceVelocityCoefficient = field.ToFloat();
					hasIceBounceVelocityCoefficient_Field = true;
					break;
				case 48:
					message.IceFloorVehicleMomentumAccelerationOffset = field.ToFloat();
					hasIceFloorVehicleMomentumAccelerationOffset_Field = true;
					break;
				case 49:
					message.IceFloorVehicleMaxSpeedOffset = field.ToFloat();
					hasIceFloorVehicleMaxSpeedOffset_Field = true;
					break;
				case 51:
					message.MimicDeathDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMimicDeathDuration_Field = true;
					break;
				case 53:
					message.MinCharacterBounceVelocityCoefficient = field.ToFloat();
					hasMinCharacterBounceVelocityCoefficient_Field = true;
					break;
				case 54:
					message.MaxCharacterBounceVelocityCoefficient = field.ToFloat();
					hasMaxCharacterBounceVelocityCoefficient_Field = true;
					break;
				case 55:
					message.BaseCharacterBounceMaxSpeed = field.ToFloat();
					hasBaseCharacterBounceMaxSpeed_Field = true;
					break;
				case 56:
					message.MinCharacterBounceMaxSpeed = field.ToFloat();
					hasMinCharacterBounceMaxSpeed_Field = true;
					break;
				case 57:
					message.MaxCharacterBounceMaxSpeed = field.ToFloat();
					hasMaxCharacterBounceMaxSpeed_Field = true;
					break;
				case 58:
					message.TrainingBattleTotalDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasTrainingBattleTotalDuration_Field = true;
					break;
				case 60:
					message.GameStartCountdownDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasGameStartCountdownDuration_Field = true;
					break;
				case 61:
					message.MouseRespawnBuffTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasMouseRespawnBuffTemplateId_Field = true;
					break;
				case 62:
					message.MouseRespawnBuffDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMouseRespawnBuffDuration_Field = true;
					break;
				case 63:
					message.MinCharacterViewRadius = field.ToFloat();
					hasMinCharacterViewRadius_Field = true;
					break;
				case 64:
					message.MaxCharacterViewRadius = field.ToFloat();
					hasMaxCharacterViewRadius_Field = true;
					break;
				case 65:
					message.KnockbackBuffTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasKnockbackBuffTemplateId_Field = true;
					break;
				case 66:
					message.InspirationSkillTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasInspirationSkillTemplateId_Field = true;
					break;
				case 67:
					message.InspirationFriendsBuffTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasInspirationFriendsBuffTemplateId_Field = true;
					break;
				case 68:
					message.ChooseCharacterCountdownDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasChooseCharacterCountdownDuration_Field = true;
					break;
				case 69:
					message.LuckyCloverBuffTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasLuckyCloverBuffTemplateId_Field = true;
					break;
				case 70:
					message.SkillPillBuffTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasSkillPillBuffTemplateId_Field = true;
					break;
				case 71:
					message.EnergyCookieBuffTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasEnergyCookieBuffTemplateId_Field = true;
					break;
				case 72:
					message.QuickChatCooldownDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasQuickChatCooldownDuration_Field = true;
					break;
				// Each tag-73 record decodes one team and appends it; the list keeps read order,
				// so the resulting array matches the order in which the writer emitted the
				// elements.
				case 73:
				{
					ProtoBufferRef subRef = field.ToBytesRef();
					QuickChatMessageTeams_Collection.Add(BattleConfig_QuickChatMessageTeam_Serializer.Deserialize_Static(subRef.Buffer, subRef.Start, subRef.Length));
					}
					break;
				case 75:
				{
					ProtoBufferRef subRef = field.ToBytesRef();
					// A repeated tag 75 overwrites the earlier weights list, as happens with the
					// other single nested fields.
					message.PickableItemWeights = BattleConfig_PickableItemWeightList_Serializer.Deserialize_Static(subRef.Buffer, subRef.Start, subRef.Length);
					hasPickableItemWeights_Field = true;
					}
					break;
				case 76:
					message.APStandRecoveryDelayDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasAPStandRecoveryDelayDuration_Field = true;
					break;
				case 77:
					message.RollingBuffTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasRollingBuffTemplateId_Field = true;
					break;
				case 78:
					message.RollingMaxDelayDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasRollingMaxDelayDuration_Field = true;
					break;
				case 83:
					message.GrassHideDelay = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasGrassHideDelay_Field = true;
					break;
				case 84:
					message.MouseGhostPrepareDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMouseGhostPrepareDuration_Field = true;
					break;
				case 85:
					message.MouseGhostMaxSpeed = field.ToFloat();
					hasMouseGhostMaxSpeed_Field = true;
					break;
				case 87:
					message.MouseGhostHammerPrepareDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMouseGhostHammerPrepareDuration_Field = true;
					break;
				case 88:
					message.MouseGhostHammerReleaseDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMouseGhostHammerReleaseDuration_Field = true;
					break;
				case 89:
					message.MouseGhostHammerDistance = field.ToFloat();
					hasMouseGhostHammerDistance_Field = true;
					break;
				case 90:
					message.MouseGhostHammerStunBuffTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasMouseGhostHammerStunBuffTemplateId_Field = true;
					break;
				case 91:
					message.MouseGhostHammerBuffDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMouseGhostHammerBuffDuration_Field = true;
					break;
				// Repeated string tags append each decoded string to their list; nothing is
				// assigned to the message until after the loop.
				case 92:
				{
					GrassUnhidableBuffTemplateIds_Collection.Add(field.ToString(ProtoFieldEncoding.LengthDelimited));
					}
					break;
				case 93:
					message.MaxPickableEnergyPotionCount = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMaxPickableEnergyPotionCount_Field = true;
					break;
				case 94:
					message.EnergyPotionDeathDropRate = field.ToFloat();
					hasEnergyPotionDeathDropRate_Field = true;
					break;
				case 95:
					message.EnergyPotionDeathDropRadius = field.ToFloat();
					hasEnergyPotionDeathDropRadius_Field = true;
					break;
				case 96:
				{
					ImmuneGhostHammerBuffSkills_Collection.Add(field.ToString(ProtoFieldEncoding.LengthDelimited));
					}
					break;
				case 97:
				{
					GhostHammerInterruptSkills_Collection.Add(field.ToString(ProtoFieldEncoding.LengthDelimited));
					}
					break;
				// Gameplay records are decoded one at a time into their list, in read order.
				case 99:
				{
					ProtoBufferRef subRef = field.ToBytesRef();
					Gameplays_Collection.Add(GameplayTemplate_Serializer.Deserialize_Static(subRef.Buffer, subRef.Start, subRef.Length));
					}
					break;
				case 101:
					message.Tombstone = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasTombstone_Field = true;
					break;
				case 102:
					message.MouseGhostAppearDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMouseGhostAppearDuration_Field = true;
					break;
				case 103:
				{
					ProtoBufferRef subRef = field.ToBytesRef();
					// Uses the same qualified Tutorials serializer as the writer.
					message.Tutorial = Tutorials.TutorialChapterTemplateList_Serializer.Deserialize_Static(subRef.Buffer, subRef.Start, subRef.Length);
					hasTutorial_Field = true;
					}
					break;
				case 104:
				{
					SmokeUnhidableBuffTemplateIds_Collection.Add(field.ToString(ProtoFieldEncoding.LengthDelimited));
					}
					break;
				case 105:
					message.MimicBuffTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasMimicBuffTemplateId_Field = true;
					break;
				case 106:
					message.MimicBuffDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMimicBuffDuration_Field = true;
					break;
				case 107:
					message.EnergyCookieHoldingBuffTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasEnergyCookieHoldingBuffTemplateId_Field = true;
					break;
				case 108:
				{
					TrainingCatAIs_Collection.Add(field.ToString(ProtoFieldEncoding.LengthDelimited));
					}
					break;
				case 109:
				{
					TrainingMouseAIs_Collection.Add(field.ToString(ProtoFieldEncoding.LengthDelimited));
					}
					break;
				case 110:
					message.MouseGhostDisappearDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMouseGhostDisappearDuration_Field = true;
					break;
				case 111:
					message.CatDeathDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasCatDeathDuration_Field = true;
					break;
				case 112:
					message.MediumCheese = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasMediumCheese_Field = true;
					break;
				case 113:
				{
					ProtoBufferRef subRef = field.ToBytesRef();
					message.CheeseWeights = BattleConfig_CheeseWeightList_Serializer.Deserialize_Static(subRef.Buffer, subRef.Start, subRef.Length);
					hasCheeseWeights_Field = true;
					}
					break;
				case 114:
					message.OpenTreasureHoldTime = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasOpenTreasureHoldTime_Field = true;
					break;
				case 115:
					message.PlayerReadyDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasPlayerReadyDuration_Field = true;
					break;
				case 116:
					message.SafetyAreaBuffTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasSafetyAreaBuffTemplateId_Field = true;
					break;
				case 117:
					message.SafetyAreaRadius = field.ToFloat();
					hasSafetyAreaRadius_Field = true;
					break;
				case 118:
					message.SafetyOffsetX = field.ToFloat();
					hasSafetyOffsetX_Field = true;
					break;
				case 119:
					message.SafetyOffsetY = field.ToFloat();
					hasSafetyOffsetY_Field = true;
					break;
				case 120:
					message.CatRespawnBuffTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasCatRespawnBuffTemplateId_Field = true;
					break;
				case 121:
					message.CatRespawnBuffDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasCatRespawnBuffDuration_Field = true;
					break;
				case 122:
					message.MaxCharacterMaxAP = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMaxCharacterMaxAP_Field = true;
					break;
				case 123:
					message.MaxCharacterStandAPRecoverySpeed = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMaxCharacterStandAPRecoverySpeed_Field = true;
					break;
				case 124:
					message.MaxCharacterMoveAPRecoverySpeed = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMaxCharacterMoveAPRecoverySpeed_Field = true;
					break;
				case 125:
					message.MaxCharacterMaxPickableEnergyPotionCount = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMaxCharacterMaxPickableEnergyPotionCount_Field = true;
					break;
				case 126:
					message.MaxCharacterEatSpeed = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMaxCharacterEatSpeed_Field = true;
					break;
				case 128:
					message.MaxCharacterMaxHP = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMaxCharacterMaxHP_Field = true;
					break;
				case 129:
					message.MaxCharacterRollingMaxDistance = field.ToFloat();
					hasMaxCharacterRollingMaxDistance_Field = true;
					break;
				case 130:
					message.MaxCharacterRunningMaxSpeedOffset = field.ToFloat();
					hasMaxCharacterRunningMaxSpeedOffset_Field = true;
					break;
				case 140:
					message.MinCharacterTransportCheeseSpeedOffset = field.ToFloat();
					hasMinCharacterTransportCheeseSpeedOffset_Field = true;
					break;
				case 141:
					message.MaxCharacterTransportCheeseSpeedOffset = field.ToFloat();
					hasMaxCharacterTransportCheeseSpeedOffset_Field = true;
					break;
				case 142:
					message.MaxCharacterCharacterPerceiveRadius = field.ToFloat();
					hasMaxCharacterCharacterPerceiveRadius_Field = true;
					break;
				case 143:
					message.MaxMouseIncreaseGhostHammerStunDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMaxMouseIncreaseGhostHammerStunDuration_Field = true;
					break;
				case 144:
					message.MaxCatDecreaseGhostHammerStunDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMaxCatDecreaseGhostHammerStunDuration_Field = true;
					break;
				case 145:
					message.MaxMouseDecreaseTombstoneEnergy = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMaxMouseDecreaseTombstoneEnergy_Field = true;
					break;
				case 146:
					message.MaxRollingNoConsumeAP = field.ToFloat();
					hasMaxRollingNoConsumeAP_Field = true;
					break;
				case 147:
					message.MinMouseGhostHammerBuffDuration = field.ToUInt32(ProtoFieldEncoding.Fixed);
					hasMinMouseGhostHammerBuffDuration_Field = true;
					break;
				case 148:
					message.AttackTag = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasAttackTag_Field = true;
					break;
				case 149:
					message.BubbleSkillTemplateId = field.ToString(ProtoFieldEncoding.LengthDelimited);
					hasBubbleSkillTemplateId_Field = true;
					break;
				}
			}
			// The checks run in ascending tag order, so when several required fields are missing
			// the exception names the lowest tag; for example, input lacking both tags 2 and 3
			// reports MinCharacterMaxSpeed.
			if (!hasGameTotalDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 1, "GameTotalDuration");
			}
			if (!hasMinCharacterMaxSpeed_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 2, "MinCharacterMaxSpeed");
			}
			if (!hasMaxCharacterMaxSpeed_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 3, "MaxCharacterMaxSpeed");
			}
			if (!hasBaseCharacterMomentumAcceleration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 5, "BaseCharacterMomentumAcceleration");
			}
			if (!hasMinCharacterMomentumAcceleration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 6, "MinCharacterMomentumAcceleration");
			}
			if (!hasMaxCharacterMomentumAcceleration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 7, "MaxCharacterMomentumAcceleration");
			}
			if (!hasCharacterViewRadius_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 8, "CharacterViewRadius");
			}
			if (!hasEnermyWarningRadius_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 10, "EnermyWarningRadius");
			}
			if (!hasFootprintDistance_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 11, "FootprintDistance");
			}
			// A set flag for tag 12 means PlayerScores was assigned by the nested deserializer;
			// the decoded value itself is not inspected here.
			if (!hasPlayerScores_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 12, "PlayerScores");
			}
			if (!hasServerSimulatorDeltaTime_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 13, "ServerSimulatorDeltaTime");
			}
			if (!hasPositionErrorTolerance_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 14, "PositionErrorTolerance");
			}
			if (!hasRotationAngleErrorTolerance_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 15, "RotationAngleErrorTolerance");
			}
			if (!hasPredictionConvergenceTime_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 16, "PredictionConvergenceTime");
			}
			if (!hasMaxCollisionSolveSteps_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 17, "MaxCollisionSolveSteps");
			}
			if (!hasCharacterMinSlideMovingAngle_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 18, "CharacterMinSlideMovingAngle");
			}
			if (!hasCheeseDecelertion_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 20, "CheeseDecelertion");
			}
			if (!hasAbortCheeseTransportThrowDistance_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 21, "AbortCheeseTransportThrowDistance");
			}
			if (!hasAbortCheeseTransportThrowAngle_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 22, "AbortCheeseTransportThrowAngle");
			}
			// A present but empty string satisfies this check, matching the writer, which rejects
			// only null.
			if (!hasAttackCooldownBuffTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 23, "AttackCooldownBuffTemplateId");
			}
			if (!hasAttackCooldownDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 24, "AttackCooldownDuration");
			}
			if (!hasChooseCharacterDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 26, "ChooseCharacterDuration");
			}
			if (!hasPlayerConnectionDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 27, "PlayerConnectionDuration");
			}
			if (!hasSpawnPositionAttemptWarningThreshold_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 28, "SpawnPositionAttemptWarningThreshold");
			}
			if (!hasInvincibleBuffTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 29, "InvincibleBuffTemplateId");
			}
			if (!hasMaxVehicleDriverColliderRadius_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 30, "MaxVehicleDriverColliderRadius");
			}
			if (!hasPositionRouteSavingInterval_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 31, "PositionRouteSavingInterval");
			}
			if (!hasPositionRouteExpireTime_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 32, "PositionRouteExpireTime");
			}
			if (!hasEventDetectInterval_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 33, "EventDetectInterval");
			}
			if (!hasMiniMapVisibleBuffTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 34, "MiniMapVisibleBuffTemplateId");
			}
			if (!hasClientMoveInputChangeDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 35, "ClientMoveInputChangeDuration");
			}
			if (!hasInputAngleErrorTolerance_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 36, "InputAngleErrorTolerance");
			}
			if (!hasInputMagnitudeErrorTolerance_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 37, "InputMagnitudeErrorTolerance");
			}
			if (!hasMaxAuthoritativeTimelineDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 38, "MaxAuthoritativeTimelineDuration");
			}
			if (!hasMaxPredictiveTimelineDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 39, "MaxPredictiveTimelineDuration");
			}
			if (!hasServerReplayFullSyncFrameSaveInterval_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 41, "ServerReplayFullSyncFrameSaveInterval");
			}
			if (!hasCheeseTransportCompletedBuffTime_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 42, "CheeseTransportCompletedBuffTime");
			}
			// The bool's presence is required because, on the object, false and a never-sent value
			// would otherwise look the same.
			if (!hasEnableCharacterAIForDisconnectedPlayers_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 43, "EnableCharacterAIForDisconnectedPlayers");
			}
			if (!hasIceFloorCharacterSkateMomentumAccelerationOffset_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 44, "IceFloorCharacterSkateMomentumAccelerationOffset");
			}
			if (!hasIceFloorCharacterMaxSpeedOffset_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 45, "IceFloorCharacterMaxSpeedOffset");
			}
			if (!hasIceFloorCharacterBounceMaxSpeed_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 46, "IceFloorCharacterBounceMaxSpeed");
			}
			if (!hasIceBounceVelocityCoefficient_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 47, "IceBounceVelocityCoefficient");
			}
			if (!hasIceFloorVehicleMomentumAccelerationOffset_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 48, "IceFloorVehicleMomentumAccelerationOffset");
			}
			if (!hasIceFloorVehicleMaxSpeedOffset_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 49, "IceFloorVehicleMaxSpeedOffset");
			}
			if (!hasMimicDeathDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 51, "MimicDeathDuration");
			}
			if (!hasMinCharacterBounceVelocityCoefficient_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 53, "MinCharacterBounceVelocityCoefficient");
			}
			if (!hasMaxCharacterBounceVelocityCoefficient_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 54, "MaxCharacterBounceVelocityCoefficient");
			}
			if (!hasBaseCharacterBounceMaxSpeed_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 55, "BaseCharacterBounceMaxSpeed");
			}
			if (!hasMinCharacterBounceMaxSpeed_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 56, "MinCharacterBounceMaxSpeed");
			}
			if (!hasMaxCharacterBounceMaxSpeed_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 57, "MaxCharacterBounceMaxSpeed");
			}
			if (!hasTrainingBattleTotalDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 58, "TrainingBattleTotalDuration");
			}
			if (!hasGameStartCountdownDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 60, "GameStartCountdownDuration");
			}
			if (!hasMouseRespawnBuffTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 61, "MouseRespawnBuffTemplateId");
			}
			if (!hasMouseRespawnBuffDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 62, "MouseRespawnBuffDuration");
			}
			if (!hasMinCharacterViewRadius_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 63, "MinCharacterViewRadius");
			}
			if (!hasMaxCharacterViewRadius_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 64, "MaxCharacterViewRadius");
			}
			if (!hasKnockbackBuffTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 65, "KnockbackBuffTemplateId");
			}
			if (!hasInspirationSkillTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 66, "InspirationSkillTemplateId");
			}
			if (!hasInspirationFriendsBuffTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 67, "InspirationFriendsBuffTemplateId");
			}
			if (!hasChooseCharacterCountdownDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 68, "ChooseCharacterCountdownDuration");
			}
			if (!hasLuckyCloverBuffTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 69, "LuckyCloverBuffTemplateId");
			}
			if (!hasSkillPillBuffTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 70, "SkillPillBuffTemplateId");
			}
			if (!hasEnergyCookieBuffTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 71, "EnergyCookieBuffTemplateId");
			}
			// This is the last check before the first repeated-field conversion, so if tag 72 is
			// missing, none of the repeated arrays are assigned.
			if (!hasQuickChatCooldownDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 72, "QuickChatCooldownDuration");
			}
			// Repeated lists become arrays at the point matching their tag among the required
			// checks, not all at the end. An absent tag 73 yields a zero-length array. If the
			// check just below throws, QuickChatMessageTeams is already assigned on the message
			// while later arrays are not.
			message.QuickChatMessageTeams = QuickChatMessageTeams_Collection.ToArray();
			if (!hasPickableItemWeights_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 75, "PickableItemWeights");
			}
			if (!hasAPStandRecoveryDelayDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 76, "APStandRecoveryDelayDuration");
			}
			if (!hasRollingBuffTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 77, "RollingBuffTemplateId");
			}
			if (!hasRollingMaxDelayDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 78, "RollingMaxDelayDuration");
			}
			if (!hasGrassHideDelay_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 83, "GrassHideDelay");
			}
			if (!hasMouseGhostPrepareDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 84, "MouseGhostPrepareDuration");
			}
			if (!hasMouseGhostMaxSpeed_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 85, "MouseGhostMaxSpeed");
			}
			if (!hasMouseGhostHammerPrepareDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 87, "MouseGhostHammerPrepareDuration");
			}
			if (!hasMouseGhostHammerReleaseDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 88, "MouseGhostHammerReleaseDuration");
			}
			if (!hasMouseGhostHammerDistance_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 89, "MouseGhostHammerDistance");
			}
			if (!hasMouseGhostHammerStunBuffTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 90, "MouseGhostHammerStunBuffTemplateId");
			}
			if (!hasMouseGhostHammerBuffDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 91, "MouseGhostHammerBuffDuration");
			}
			// Same conversion for tag 92; ToArray builds a new array, so the message does not
			// share the local list.
			message.GrassUnhidableBuffTemplateIds = GrassUnhidableBuffTemplateIds_Collection.ToArray();
			if (!hasMaxPickableEnergyPotionCount_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 93, "MaxPickableEnergyPotionCount");
			}
			if (!hasEnergyPotionDeathDropRate_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 94, "EnergyPotionDeathDropRate");
			}
			if (!hasEnergyPotionDeathDropRadius_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 95, "EnergyPotionDeathDropRadius");
			}
			// Tags 96, 97 and 99 are converted together because no required checks fall between
			// them.
			message.ImmuneGhostHammerBuffSkills = ImmuneGhostHammerBuffSkills_Collection.ToArray();
			message.GhostHammerInterruptSkills = GhostHammerInterruptSkills_Collection.ToArray();
			message.Gameplays = Gameplays_Collection.ToArray();
			// This check follows the Gameplays assignment, so a missing tag 101 leaves the
			// Gameplays array already set on the message.
			if (!hasTombstone_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 101, "Tombstone");
			}
			if (!hasMouseGhostAppearDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 102, "MouseGhostAppearDuration");
			}
			if (!hasTutorial_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 103, "Tutorial");
			}
			// The smoke list is converted after the Tutorial check and becomes an empty array when
			// tag 104 never appeared.
			message.SmokeUnhidableBuffTemplateIds = SmokeUnhidableBuffTemplateIds_Collection.ToArray();
			if (!hasMimicBuffTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 105, "MimicBuffTemplateId");
			}
			if (!hasMimicBuffDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 106, "MimicBuffDuration");
			}
			if (!hasEnergyCookieHoldingBuffTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 107, "EnergyCookieHoldingBuffTemplateId");
			}
			// Both training AI lists become arrays here, before the remaining required checks run.
			message.TrainingCatAIs = TrainingCatAIs_Collection.ToArray();
			message.TrainingMouseAIs = TrainingMouseAIs_Collection.ToArray();
			if (!hasMouseGhostDisappearDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 110, "MouseGhostDisappearDuration");
			}
			if (!hasCatDeathDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 111, "CatDeathDuration");
			}
			if (!hasMediumCheese_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 112, "MediumCheese");
			}
			// Only the presence of tag 113 is checked here; the decoded list itself is not
			// inspected.
			if (!hasCheeseWeights_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 113, "CheeseWeights");
			}
			if (!hasOpenTreasureHoldTime_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 114, "OpenTreasureHoldTime");
			}
			if (!hasPlayerReadyDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 115, "PlayerReadyDuration");
			}
			if (!hasSafetyAreaBuffTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 116, "SafetyAreaBuffTemplateId");
			}
			if (!hasSafetyAreaRadius_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 117, "SafetyAreaRadius");
			}
			if (!hasSafetyOffsetX_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 118, "SafetyOffsetX");
			}
			if (!hasSafetyOffsetY_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 119, "SafetyOffsetY");
			}
			if (!hasCatRespawnBuffTemplateId_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 120, "CatRespawnBuffTemplateId");
			}
			if (!hasCatRespawnBuffDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 121, "CatRespawnBuffDuration");
			}
			if (!hasMaxCharacterMaxAP_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 122, "MaxCharacterMaxAP");
			}
			if (!hasMaxCharacterStandAPRecoverySpeed_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 123, "MaxCharacterStandAPRecoverySpeed");
			}
			if (!hasMaxCharacterMoveAPRecoverySpeed_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 124, "MaxCharacterMoveAPRecoverySpeed");
			}
			if (!hasMaxCharacterMaxPickableEnergyPotionCount_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 125, "MaxCharacterMaxPickableEnergyPotionCount");
			}
			if (!hasMaxCharacterEatSpeed_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 126, "MaxCharacterEatSpeed");
			}
			if (!hasMaxCharacterMaxHP_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 128, "MaxCharacterMaxHP");
			}
			if (!hasMaxCharacterRollingMaxDistance_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 129, "MaxCharacterRollingMaxDistance");
			}
			if (!hasMaxCharacterRunningMaxSpeedOffset_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 130, "MaxCharacterRunningMaxSpeedOffset");
			}
			if (!hasMinCharacterTransportCheeseSpeedOffset_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 140, "MinCharacterTransportCheeseSpeedOffset");
			}
			if (!hasMaxCharacterTransportCheeseSpeedOffset_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 141, "MaxCharacterTransportCheeseSpeedOffset");
			}
			if (!hasMaxCharacterCharacterPerceiveRadius_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 142, "MaxCharacterCharacterPerceiveRadius");
			}
			if (!hasMaxMouseIncreaseGhostHammerStunDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 143, "MaxMouseIncreaseGhostHammerStunDuration");
			}
			if (!hasMaxCatDecreaseGhostHammerStunDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 144, "MaxCatDecreaseGhostHammerStunDuration");
			}
			if (!hasMaxMouseDecreaseTombstoneEnergy_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 145, "MaxMouseDecreaseTombstoneEnergy");
			}
			if (!hasMaxRollingNoConsumeAP_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 146, "MaxRollingNoConsumeAP");
			}
			if (!hasMinMouseGhostHammerBuffDuration_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 147, "MinMouseGhostHammerBuffDuration");
			}
			if (!hasAttackTag_Field)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 148, "AttackTag");
			}
			if (!hasBubbleSkillTemplateId_Field)
			{
				// This is the last required check. Returning normally means every required tag
				// from 1 to 149 was seen at least once and every repeated field holds an array.
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 149, "BubbleSkillTemplateId");
			}
		}
		/// <summary>
		/// Validates the requested slice, creates a fresh BattleConfig and fills it through
		/// DeserializeFields_Static. Any exception from the checks or from field decoding
		/// propagates to the caller, and the new object becomes unreachable.
		/// </summary>
		public static BattleConfig Deserialize_Static(byte[] buffer, int start, int length)
		{
			// This runs first so that a null buffer is never dereferenced by the range checks
			// below. Empty input can hold no field, so it is reported as a missing tag 1, the same
			// error the required checks would raise first. For example, Deserialize(new byte[0])
			// and Deserialize_Static(data, 0, 0) both end here.
			if ((buffer == null) || (buffer.Length == 0) || length == 0)
			{
				throw new ProtoMissingRequiredFieldException(typeof(BattleConfig), 1, "GameTotalDuration");
			}
			// start must index an existing byte: with a 10-byte buffer, start 10 throws here even
			// though length is nonzero.
			if ((start < 0) || (start >= buffer.Length))
			{
				throw new System.ArgumentOutOfRangeException("start");
			}
			// Negative lengths reach this check because the first one catches only zero. With a
			// 10-byte buffer, start 4 and length 7 give 11 > 10 and throw, while length 6 ends
			// exactly at the buffer end and passes.
			if ((length < 0) || (start + length > buffer.Length))
			{
				throw new System.ArgumentOutOfRangeException("length");
			}
			var message = new BattleConfig();
			// The reader is given only the validated start and length, not the whole buffer.
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		/// <summary>
		/// Untyped counterpart of Deserialize_Static for callers that work with object; it returns
		/// the BattleConfig typed as object, with the same checks.
		/// </summary>
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		/// <summary>
		/// Typed interface member that forwards the slice unchanged, so the same range checks and
		/// exceptions apply.
		/// </summary>
		public BattleConfig Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		/// <summary>
		/// Whole-buffer form: a null buffer is mapped to a zero-length call, so it fails with the
		/// missing tag-1 exception instead of a NullReferenceException on buffer.Length.
		/// </summary>
		public BattleConfig Deserialize(byte[] buffer)
		{
			if (buffer == null)
			{
				return Deserialize_Static(null, 0, 0);
			}
			else
			{
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
		/// <summary>
		/// Non-generic interface form of the slice overload; it has the same checks and exceptions,
		/// with the result typed as object.
		/// </summary>
		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		/// <summary>
		/// Non-generic whole-buffer form; it mirrors Deserialize(byte[]), including mapping a null
		/// buffer to the missing-field exception.
		/// </summary>
		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			if (buffer == null)
			{
				return Deserialize_Static(null, 0, 0);
			}
			else
			{
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
	}
}
