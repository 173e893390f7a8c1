/*
 * Converts four AI action configuration messages nested in SimpleAgentTemplate to and from
 * ProtoSharp byte buffers, with one serializer class per message. Each Serialize_Static first
 * embeds the inherited DistanceStepScore fields as a nested byte field under tag 127, built by
 * that type's serializer from the same object, and then writes the message's own fields under
 * small tags. Each Deserialize_Static checks the buffer range, creates a fresh message and hands
 * it to DeserializeFields_Static. That method fills fields by tag, sends tag 127 back into the
 * DistanceStepScore field reader on the same object, and then throws for the first required field
 * left unset. The other Serialize and Deserialize members, whether generic, object-typed or
 * explicit interface ones, only cast and forward to these static methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle.AI{
	// Message(Brivabex.ED.EDSimple.AIAction.ChaseMouseAction{PlayerScore:Int32:E2, AIScore:Int32:E2, CheeseTransporterScore:Int32:E2, PlayerCheeseTransporterScore:Int32:E2, RunningScore:UInt32:E1, RollingScore:UInt32:E1, EnableChaseLastMouse:Bool, EnableRunning:Bool, EnableRolling:Bool, EnablePretending:Bool, AbortTimeThreshold:UInt32:E1, ForceAbortTimeThreshold:UInt32:E1, AbortDistanceThreshold:Float, TargetCooldownDuration:UInt32:E1, ScoreCooldownDuration:UInt32:E1, PretendDistance:Float, MinRollingAngle:Float, MaxRollingAngle:Float, Base:Brivabex.ED.EDSimple.AIAction.DistanceStepScore})
	public class SimpleAgentTemplate_ChaseMouseAction_Serializer : IProtoSerializer<SimpleAgentTemplate.ChaseMouseAction>, IProtoSerializer, IProtoMetaProvider
	{
/// <summary>
/// Shared instance of a class with no instance fields; the real work is in the static methods, so
/// this object only serves callers that need an IProtoSerializer or IProtoMetaProvider reference.
/// </summary>
public readonly static SimpleAgentTemplate_ChaseMouseAction_Serializer Instance = new SimpleAgentTemplate_ChaseMouseAction_Serializer();
/// <summary>
/// Constant identifier returned by the MetaId property for every instance of this serializer.
/// </summary>
public readonly static Guid MetaId_Static = new Guid("fb5752ce-04b8-3970-a303-812d514fd605");
/// <summary>
/// No metadata bytes are supplied, so MetaData returns null and any caller reading it must cope
/// with null.
/// </summary>
public readonly static byte[] MetaData_Static = null;
public Guid MetaId { get { return MetaId_Static; } }
public byte[] MetaData { get { return MetaData_Static; } }
/// <summary>
/// Also null: this provider lists no referenced meta providers, even though the base part is
/// written by another serializer.
/// </summary>
public readonly static IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		/// <summary>
		/// Writes the base-class part first under tag 127, then each own field in tag order. Each
		/// tag number here must match the case label in DeserializeFields_Static that reads it, or
		/// values land in the wrong property or are ignored on read.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.ChaseMouseAction message)
		{
			// A null message fails here with ArgumentNullException before any writing starts; the
			// object-typed overloads also end up here when given null, because casting null
			// succeeds.
			if(message == null) throw new ArgumentNullException("message");var writer = new ProtoWriter();
// The whole message object is passed to the DistanceStepScore serializer, which serializes it as a
// DistanceStepScore; those bytes become a single bytes field that the reader later parses with its
// own ProtoReader.
writer.WriteBytes(127, Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message));
// Signed scores use zigzag varint, which in the protobuf scheme maps -1 to 1, 1 to 2 and -2 to 3,
// so small negative scores stay short on the wire.
writer.WriteInt32(1, message.AIScore, ProtoFieldEncoding.VarInt_ZigZag);
writer.WriteInt32(2, message.PlayerScore, ProtoFieldEncoding.VarInt_ZigZag);
writer.WriteInt32(3, message.CheeseTransporterScore, ProtoFieldEncoding.VarInt_ZigZag);
writer.WriteInt32(4, message.PlayerCheeseTransporterScore, ProtoFieldEncoding.VarInt_ZigZag);
// Unsigned values skip zigzag and go out as plain varints; the reader must decode them with the
// same VarInt_NonZigZag encoding to get the same number back.
writer.WriteUInt32(5, message.RunningScore, ProtoFieldEncoding.VarInt_NonZigZag);
writer.WriteUInt32(6, message.RollingScore, ProtoFieldEncoding.VarInt_NonZigZag);
// Every field is written with no null or default check, and the reader below treats each of tags 1
// to 18 as required.
writer.WriteBool(7, message.EnableChaseLastMouse);
writer.WriteBool(8, message.EnableRunning);
writer.WriteBool(9, message.EnableRolling);
writer.WriteBool(10, message.EnablePretending);
writer.WriteUInt32(11, message.AbortTimeThreshold, ProtoFieldEncoding.VarInt_NonZigZag);
writer.WriteUInt32(12, message.ForceAbortTimeThreshold, ProtoFieldEncoding.VarInt_NonZigZag);
writer.WriteFloat(13, message.AbortDistanceThreshold);
writer.WriteUInt32(14, message.TargetCooldownDuration, ProtoFieldEncoding.VarInt_NonZigZag);
writer.WriteUInt32(15, message.ScoreCooldownDuration, ProtoFieldEncoding.VarInt_NonZigZag);
writer.WriteFloat(16, message.PretendDistance);
writer.WriteFloat(17, message.MinRollingAngle);
writer.WriteFloat(18, message.MaxRollingAngle);
			return writer.ToBytesBuffer();
		}

		/// <summary>
		/// Object-typed entry point: a null argument passes the cast and is rejected by
		/// Serialize_Static, while an object of another type throws InvalidCastException at the
		/// cast.
		/// </summary>
		public static byte[] SerializeObject_Static(object message)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_ChaseMouseAction_Serializer.Serialize_Static((SimpleAgentTemplate.ChaseMouseAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.ChaseMouseAction message)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_ChaseMouseAction_Serializer.Serialize_Static(message);
		}

		/// <summary>
		/// Explicit IProtoSerializer implementation, reachable only through an interface reference;
		/// it casts the same way SerializeObject_Static does.
		/// </summary>
		byte[] IProtoSerializer.Serialize(object message)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_ChaseMouseAction_Serializer.Serialize_Static((SimpleAgentTemplate.ChaseMouseAction)message);
		}

		/// <summary>
		/// Because it is public and takes an existing message, another serializer can fill fields
		/// into an object it already created, as tag 127 below does with DistanceStepScore. Fields
		/// are assigned as they are read, so if a required field is missing, the exception leaves a
		/// partly filled object behind.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.ChaseMouseAction message, ProtoReader reader)
		{
			// One flag per required field, set when its tag is seen. There is no flag for tag 127,
			// so this method raises no error when the base part is absent.
			bool bHasAIScore = false;bool bHasPlayerScore = false;bool bHasCheeseTransporterScore = false;bool bHasPlayerCheeseTransporterScore = false;bool bHasRunningScore = false;bool bHasRollingScore = false;bool bHasEnableChaseLastMouse = false;bool bHasEnableRunning = false;bool bHasEnableRolling = false;bool bHasEnablePretending = false;bool bHasAbortTimeThreshold = false;bool bHasForceAbortTimeThreshold = false;bool bHasAbortDistanceThreshold = false;bool bHasTargetCooldownDuration = false;bool bHasScoreCooldownDuration = false;bool bHasPretendDistance = false;bool bHasMinRollingAngle = false;bool bHasMaxRollingAngle = false;
// Each iteration yields one field in the order it appears on the wire; that order does not matter,
// because the switch dispatches on the tag.
foreach(var fieldReader in reader)
{
// Tags with no case label are ignored. A repeated tag overwrites the earlier value: with two tag-1
// fields holding 5 and then 9, AIScore ends as 9.
switch(fieldReader.Tag)
{
case 1:
message.AIScore = fieldReader.ToInt32(ProtoFieldEncoding.VarInt_ZigZag);
bHasAIScore = true;
break;
case 2:
message.PlayerScore = fieldReader.ToInt32(ProtoFieldEncoding.VarInt_ZigZag);
bHasPlayerScore = true;
break;
case 3:
message.CheeseTransporterScore = fieldReader.ToInt32(ProtoFieldEncoding.VarInt_ZigZag);
bHasCheeseTransporterScore = true;
break;
case 4:
message.PlayerCheeseTransporterScore = fieldReader.ToInt32(ProtoFieldEncoding.VarInt_ZigZag);
bHasPlayerCheeseTransporterScore = true;
break;
case 5:
message.RunningScore = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
bHasRunningScore = true;
break;
case 6:
message.RollingScore = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
bHasRollingScore = true;
break;
case 7:
message.EnableChaseLastMouse = fieldReader.ToBool();
bHasEnableChaseLastMouse = true;
break;
case 8:
message.EnableRunning = fieldReader.ToBool();
bHasEnableRunning = true;
break;
case 9:
message.EnableRolling = fieldReader.ToBool();
bHasEnableRolling = true;
break;
case 10:
message.EnablePretending = fieldReader.ToBool();
bHasEnablePretending = true;
break;
case 11:
message.AbortTimeThreshold = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
bHasAbortTimeThreshold = true;
break;
case 12:
message.ForceAbortTimeThreshold = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
bHasForceAbortTimeThreshold = true;
break;
case 13:
message.AbortDistanceThreshold = fieldReader.ToFloat();
bHasAbortDistanceThreshold = true;
break;
case 14:
message.TargetCooldownDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
bHasTargetCooldownDuration = true;
break;
case 15:
message.ScoreCooldownDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
bHasScoreCooldownDuration = true;
break;
case 16:
message.PretendDistance = fieldReader.ToFloat();
bHasPretendDistance = true;
break;
case 17:
message.MinRollingAngle = fieldReader.ToFloat();
bHasMinRollingAngle = true;
break;
case 18:
message.MaxRollingAngle = fieldReader.ToFloat();
bHasMaxRollingAngle = true;
break;
// The base-class fields arrive as one nested byte field and are read into this same message
// object.
case 127:
ProtoBufferRef refBase = fieldReader.ToBytesRef();
// An empty nested field is skipped, which leaves the inherited fields at the values the message
// already had.
if(refBase.Length > 0)
{
// A separate reader bounded to the nested range keeps the base parser from running past it into
// the outer message's fields.
var refReader = new ProtoReader(refBase.Buffer, refBase.Start, refBase.Length);Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_DistanceStepScore_Serializer.DeserializeFields_Static(message, refReader);
}
break;
}}
// The checks run in tag order, so only the first missing field is reported: a buffer that lacks
// tags 3 and 7 throws for CheeseTransporterScore alone.
if(!bHasAIScore) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 1, "AIScore");
if(!bHasPlayerScore) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 2, "PlayerScore");
if(!bHasCheeseTransporterScore) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 3, "CheeseTransporterScore");
if(!bHasPlayerCheeseTransporterScore) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 4, "PlayerCheeseTransporterScore");
if(!bHasRunningScore) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 5, "RunningScore");
if(!bHasRollingScore) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 6, "RollingScore");
if(!bHasEnableChaseLastMouse) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 7, "EnableChaseLastMouse");
if(!bHasEnableRunning) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 8, "EnableRunning");
if(!bHasEnableRolling) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 9, "EnableRolling");
if(!bHasEnablePretending) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 10, "EnablePretending");
if(!bHasAbortTimeThreshold) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 11, "AbortTimeThreshold");
if(!bHasForceAbortTimeThreshold) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 12, "ForceAbortTimeThreshold");
if(!bHasAbortDistanceThreshold) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 13, "AbortDistanceThreshold");
if(!bHasTargetCooldownDuration) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 14, "TargetCooldownDuration");
if(!bHasScoreCooldownDuration) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 15, "ScoreCooldownDuration");
if(!bHasPretendDistance) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 16, "PretendDistance");
if(!bHasMinRollingAngle) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 17, "MinRollingAngle");
if(!bHasMaxRollingAngle) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 18, "MaxRollingAngle");
		}

		/// <summary>
		/// Validates the slice, builds a new message and fills it; the message is returned only
		/// when every required field was found.
		/// </summary>
		public static SimpleAgentTemplate.ChaseMouseAction Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Null or empty input is reported as a missing AIScore, the first required tag, rather
			// than as an argument error. Callers therefore get the same exception type they get
			// for a buffer that holds no usable fields.
			if(buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.ChaseMouseAction), 1, "AIScore");
			// Start must index an existing byte: with a 4-byte buffer, a start of 4 is rejected
			// here, before the length check runs.
			if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			// The slice must end inside the buffer: a buffer of 10 with start 6 and length 5 would
			// end at 11 and throws, while length 4 ends exactly at 10 and passes.
			if(length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var message = new SimpleAgentTemplate.ChaseMouseAction();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		/// <summary>
		/// Untyped forwarder for callers that work with object results; its argument checks are
		/// those of Deserialize_Static.
		/// </summary>
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_ChaseMouseAction_Serializer.Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.ChaseMouseAction Deserialize(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_ChaseMouseAction_Serializer.Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer is passed on as (null, 0, 0), so it fails with the same missing-AIScore
		/// exception instead of dereferencing buffer.Length.
		/// </summary>
		public SimpleAgentTemplate.ChaseMouseAction Deserialize(byte[] buffer)
		{
			if(buffer == null) return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_ChaseMouseAction_Serializer.Deserialize_Static(null, 0, 0);
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_ChaseMouseAction_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// The explicit interface forms mirror the public overloads and return the message typed as
		/// object.
		/// </summary>
		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_ChaseMouseAction_Serializer.Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			if(buffer == null) return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_ChaseMouseAction_Serializer.Deserialize_Static(null, 0, 0);
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_ChaseMouseAction_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
		}
	}

	// Message(Brivabex.ED.EDSimple.AIAction.PickUpTreasureAction{ReserveTreasurePercent:Float, CooldownDuration:UInt32:E1, Base:Brivabex.ED.EDSimple.AIAction.DistanceStepScore})
	public class SimpleAgentTemplate_PickUpTreasureAction_Serializer : IProtoSerializer<SimpleAgentTemplate.PickUpTreasureAction>, IProtoSerializer, IProtoMetaProvider
	{
/// <summary>
/// Shared instance and constant meta identity, following the same pattern as the other serializers
/// here; metadata and referenced providers are null.
/// </summary>
public readonly static SimpleAgentTemplate_PickUpTreasureAction_Serializer Instance = new SimpleAgentTemplate_PickUpTreasureAction_Serializer();
public readonly static Guid MetaId_Static = new Guid("fe84cf79-3f3f-379c-a348-4d39ee0f2b55");
public readonly static byte[] MetaData_Static = null;
public Guid MetaId { get { return MetaId_Static; } }
public byte[] MetaData { get { return MetaData_Static; } }
public readonly static IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		/// <summary>
		/// Writes the inherited DistanceStepScore part under tag 127, then ReserveTreasurePercent
		/// under tag 1 and CooldownDuration under tag 2, which are the tags the reader below
		/// expects.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.PickUpTreasureAction message)
		{
			if(message == null) throw new ArgumentNullException("message");var writer = new ProtoWriter();
writer.WriteBytes(127, Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message));
// The float is written with no range check, and the reader makes none either, so a value above 100
// or below zero passes through both sides.
writer.WriteFloat(1, message.ReserveTreasurePercent);
writer.WriteUInt32(2, message.CooldownDuration, ProtoFieldEncoding.VarInt_NonZigZag);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_PickUpTreasureAction_Serializer.Serialize_Static((SimpleAgentTemplate.PickUpTreasureAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.PickUpTreasureAction message)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_PickUpTreasureAction_Serializer.Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_PickUpTreasureAction_Serializer.Serialize_Static((SimpleAgentTemplate.PickUpTreasureAction)message);
		}

		/// <summary>
		/// Both own fields are required. The base part under tag 127 is optional at this level, and
		/// any other tag is ignored.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.PickUpTreasureAction message, ProtoReader reader)
		{
			bool bHasReserveTreasurePercent = false;bool bHasCooldownDuration = false;
foreach(var fieldReader in reader)
{
switch(fieldReader.Tag)
{
case 1:
message.ReserveTreasurePercent = fieldReader.ToFloat();
bHasReserveTreasurePercent = true;
break;
case 2:
message.CooldownDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
bHasCooldownDuration = true;
break;
// The nested base part is handled as in the chase action: its fields are read through their own
// bounded reader into this object, and an empty payload is skipped.
case 127:
ProtoBufferRef refBase = fieldReader.ToBytesRef();
if(refBase.Length > 0)
{
var refReader = new ProtoReader(refBase.Buffer, refBase.Start, refBase.Length);Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_DistanceStepScore_Serializer.DeserializeFields_Static(message, refReader);
}
break;
}}
// ReserveTreasurePercent is checked first, so a buffer missing both fields reports tag 1.
if(!bHasReserveTreasurePercent) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.PickUpTreasureAction), 1, "ReserveTreasurePercent");
if(!bHasCooldownDuration) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.PickUpTreasureAction), 2, "CooldownDuration");
		}

		/// <summary>
		/// Null or empty input reports tag 1 as missing, the same field the first check in
		/// DeserializeFields_Static would name.
		/// </summary>
		public static SimpleAgentTemplate.PickUpTreasureAction Deserialize_Static(byte[] buffer, int start, int length)
		{
			if(buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.PickUpTreasureAction), 1, "ReserveTreasurePercent");
			if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if(length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var message = new SimpleAgentTemplate.PickUpTreasureAction();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_PickUpTreasureAction_Serializer.Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.PickUpTreasureAction Deserialize(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_PickUpTreasureAction_Serializer.Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Null is mapped to (null, 0, 0), so it throws the missing-field exception rather than
		/// dereferencing buffer.
		/// </summary>
		public SimpleAgentTemplate.PickUpTreasureAction Deserialize(byte[] buffer)
		{
			if(buffer == null) return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_PickUpTreasureAction_Serializer.Deserialize_Static(null, 0, 0);
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_PickUpTreasureAction_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_PickUpTreasureAction_Serializer.Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			if(buffer == null) return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_PickUpTreasureAction_Serializer.Deserialize_Static(null, 0, 0);
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_PickUpTreasureAction_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
		}
	}

	// Message(Brivabex.ED.EDSimple.AIAction.EscapeFromEnemyAction{EnableRunning:Bool, EnableRolling:Bool, MinSafeTime:Float, MaxSafeTime:Float, SafeDuration:UInt32:E1, LookAheadDistance:Float, SelfPowerScore:Brivabex.ED.EDSimple.SimpleAgentTemplate.CharacterPowerScore, EnemyPowerScore:Brivabex.ED.EDSimple.SimpleAgentTemplate.CharacterPowerScore, RollingScore:UInt32:E1, Base:Brivabex.ED.EDSimple.AIAction.DistanceStepScore})
	public class SimpleAgentTemplate_EscapeFromEnemyAction_Serializer : IProtoSerializer<SimpleAgentTemplate.EscapeFromEnemyAction>, IProtoSerializer, IProtoMetaProvider
	{
/// <summary>
/// Shared instance and constant meta identity; as in the other classes, MetaData and
/// ReferenceMetaProviders are null.
/// </summary>
public readonly static SimpleAgentTemplate_EscapeFromEnemyAction_Serializer Instance = new SimpleAgentTemplate_EscapeFromEnemyAction_Serializer();
public readonly static Guid MetaId_Static = new Guid("2e2d651e-917c-3d4b-9a36-5cb4854a31e0");
public readonly static byte[] MetaData_Static = null;
public Guid MetaId { get { return MetaId_Static; } }
public byte[] MetaData { get { return MetaData_Static; } }
public readonly static IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		/// <summary>
		/// Wire order is the base part, then tags 1 to 6, then the two optional nested power
		/// scores, then RollingScore at tag 9.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.EscapeFromEnemyAction message)
		{
			if(message == null) throw new ArgumentNullException("message");var writer = new ProtoWriter();
writer.WriteBytes(127, Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message));
writer.WriteBool(1, message.EnableRunning);
writer.WriteBool(2, message.EnableRolling);
writer.WriteFloat(3, message.MinSafeTime);
writer.WriteFloat(4, message.MaxSafeTime);
writer.WriteUInt32(5, message.SafeDuration, ProtoFieldEncoding.VarInt_NonZigZag);
writer.WriteFloat(6, message.LookAheadDistance);
// The power scores are nested messages written only when set. A null property leaves tag 7 or 8
// out entirely, and the reader then never assigns that property.
if(message.SelfPowerScore != null) writer.WriteBytes(7, Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_CharacterPowerScore_Serializer.Serialize_Static(message.SelfPowerScore));
if(message.EnemyPowerScore != null) writer.WriteBytes(8, Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_CharacterPowerScore_Serializer.Serialize_Static(message.EnemyPowerScore));
writer.WriteUInt32(9, message.RollingScore, ProtoFieldEncoding.VarInt_NonZigZag);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_EscapeFromEnemyAction_Serializer.Serialize_Static((SimpleAgentTemplate.EscapeFromEnemyAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.EscapeFromEnemyAction message)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_EscapeFromEnemyAction_Serializer.Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_EscapeFromEnemyAction_Serializer.Serialize_Static((SimpleAgentTemplate.EscapeFromEnemyAction)message);
		}

		/// <summary>
		/// Tags 7 and 8 have no has-flag, so they are optional; every other own tag is required,
		/// while 127 is handled separately.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.EscapeFromEnemyAction message, ProtoReader reader)
		{
			// Seven flags for seven required fields; the gap between tag 6 and tag 9 is where the
			// two optional power scores sit.
			bool bHasEnableRunning = false;bool bHasEnableRolling = false;bool bHasMinSafeTime = false;bool bHasMaxSafeTime = false;bool bHasSafeDuration = false;bool bHasLookAheadDistance = false;bool bHasRollingScore = false;
foreach(var fieldReader in reader)
{
switch(fieldReader.Tag)
{
case 1:
message.EnableRunning = fieldReader.ToBool();
bHasEnableRunning = true;
break;
case 2:
message.EnableRolling = fieldReader.ToBool();
bHasEnableRolling = true;
break;
case 3:
message.MinSafeTime = fieldReader.ToFloat();
bHasMinSafeTime = true;
break;
case 4:
message.MaxSafeTime = fieldReader.ToFloat();
bHasMaxSafeTime = true;
break;
case 5:
message.SafeDuration = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
bHasSafeDuration = true;
break;
case 6:
message.LookAheadDistance = fieldReader.ToFloat();
bHasLookAheadDistance = true;
break;
case 7:
// The nested bytes reach the CharacterPowerScore serializer as a slice of the same buffer. Unlike
// tag 127, there is no length check here, so a zero-length payload is passed to that deserializer
// as it is. A repeated tag 7 replaces the earlier object.
var fieldRefSelfPowerScore = fieldReader.ToBytesRef();
message.SelfPowerScore = Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_CharacterPowerScore_Serializer.Deserialize_Static(fieldRefSelfPowerScore.Buffer, fieldRefSelfPowerScore.Start, fieldRefSelfPowerScore.Length);
break;
case 8:
// Same handling for the enemy score; when tag 8 is absent, EnemyPowerScore keeps whatever value
// the new message started with.
var fieldRefEnemyPowerScore = fieldReader.ToBytesRef();
message.EnemyPowerScore = Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_CharacterPowerScore_Serializer.Deserialize_Static(fieldRefEnemyPowerScore.Buffer, fieldRefEnemyPowerScore.Start, fieldRefEnemyPowerScore.Length);
break;
case 9:
message.RollingScore = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt_NonZigZag);
bHasRollingScore = true;
break;
// Base fields are read into this same object through a bounded reader, and an empty payload is
// skipped, as in the other actions.
case 127:
ProtoBufferRef refBase = fieldReader.ToBytesRef();
if(refBase.Length > 0)
{
var refReader = new ProtoReader(refBase.Buffer, refBase.Start, refBase.Length);Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_DistanceStepScore_Serializer.DeserializeFields_Static(message, refReader);
}
break;
}}
// Reported in the order of tags 1 to 6 and then 9: a buffer missing only RollingScore passes every
// earlier check and throws for tag 9.
if(!bHasEnableRunning) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EscapeFromEnemyAction), 1, "EnableRunning");
if(!bHasEnableRolling) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EscapeFromEnemyAction), 2, "EnableRolling");
if(!bHasMinSafeTime) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EscapeFromEnemyAction), 3, "MinSafeTime");
if(!bHasMaxSafeTime) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EscapeFromEnemyAction), 4, "MaxSafeTime");
if(!bHasSafeDuration) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EscapeFromEnemyAction), 5, "SafeDuration");
if(!bHasLookAheadDistance) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EscapeFromEnemyAction), 6, "LookAheadDistance");
if(!bHasRollingScore) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EscapeFromEnemyAction), 9, "RollingScore");
		}

		public static SimpleAgentTemplate.EscapeFromEnemyAction Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Null or empty input reports EnableRunning, tag 1, as the missing field.
			if(buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EscapeFromEnemyAction), 1, "EnableRunning");
			if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if(length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var message = new SimpleAgentTemplate.EscapeFromEnemyAction();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_EscapeFromEnemyAction_Serializer.Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.EscapeFromEnemyAction Deserialize(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_EscapeFromEnemyAction_Serializer.Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Null is forwarded as (null, 0, 0), which ends in the EnableRunning missing-field
		/// exception.
		/// </summary>
		public SimpleAgentTemplate.EscapeFromEnemyAction Deserialize(byte[] buffer)
		{
			if(buffer == null) return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_EscapeFromEnemyAction_Serializer.Deserialize_Static(null, 0, 0);
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_EscapeFromEnemyAction_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_EscapeFromEnemyAction_Serializer.Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			if(buffer == null) return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_EscapeFromEnemyAction_Serializer.Deserialize_Static(null, 0, 0);
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_EscapeFromEnemyAction_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
		}
	}

	// Message(Brivabex.ED.EDSimple.AIAction.RescueMouseAction{DangerDistance:Float, SafeDistance:Float, Base:Brivabex.ED.EDSimple.AIAction.DistanceStepScore, RescueItems:List(String:E4), RescueSkills:List(String:E4)})
	public class SimpleAgentTemplate_RescueMouseAction_Serializer : IProtoSerializer<SimpleAgentTemplate.RescueMouseAction>, IProtoSerializer, IProtoMetaProvider
	{
/// <summary>
/// Shared instance and constant meta identity; metadata and referenced providers are null here as
/// well.
/// </summary>
public readonly static SimpleAgentTemplate_RescueMouseAction_Serializer Instance = new SimpleAgentTemplate_RescueMouseAction_Serializer();
public readonly static Guid MetaId_Static = new Guid("a834057c-fba2-30c6-9d70-166c966dd912");
public readonly static byte[] MetaData_Static = null;
public Guid MetaId { get { return MetaId_Static; } }
public byte[] MetaData { get { return MetaData_Static; } }
public readonly static IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		/// <summary>
		/// Each list entry is its own tag-1 or tag-2 string field, written once per element, so the
		/// order on the wire follows the array order.
		/// </summary>
		public static byte[] Serialize_Static(SimpleAgentTemplate.RescueMouseAction message)
		{
			if(message == null) throw new ArgumentNullException("message");var writer = new ProtoWriter();
writer.WriteBytes(127, Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message));
// A null list writes nothing, and so does an empty one; after a round trip, both come back as an
// empty array.
if(message.RescueItems != null) foreach(var v in message.RescueItems) writer.WriteString(1, v, ProtoFieldEncoding.LengthPrefixed_String);
if(message.RescueSkills != null) foreach(var v in message.RescueSkills) writer.WriteString(2, v, ProtoFieldEncoding.LengthPrefixed_String);
writer.WriteFloat(3, message.DangerDistance);
writer.WriteFloat(4, message.SafeDistance);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_RescueMouseAction_Serializer.Serialize_Static((SimpleAgentTemplate.RescueMouseAction)message);
		}

		public byte[] Serialize(SimpleAgentTemplate.RescueMouseAction message)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_RescueMouseAction_Serializer.Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_RescueMouseAction_Serializer.Serialize_Static((SimpleAgentTemplate.RescueMouseAction)message);
		}

		/// <summary>
		/// Strings for tags 1 and 2 are collected into temporary lists that become arrays only
		/// after the loop. The lists are optional, while DangerDistance and SafeDistance are
		/// required.
		/// </summary>
		public static void DeserializeFields_Static(SimpleAgentTemplate.RescueMouseAction message, ProtoReader reader)
		{
			// The concrete List keeps insertion order, so the final array holds entries in the
			// order they were read off the wire.
			var listRescueItems = (ICollection<string>)(new System.Collections.Generic.List<string>());
			var listRescueSkills = (ICollection<string>)(new System.Collections.Generic.List<string>());
			bool bHasDangerDistance = false;bool bHasSafeDistance = false;
foreach(var fieldReader in reader)
{
switch(fieldReader.Tag)
{
// A repeated tag appends rather than overwrites: three tag-1 fields a, b, a give a RescueItems
// array of length 3 with the duplicate kept.
case 1:
listRescueItems.Add(fieldReader.ToString(ProtoFieldEncoding.LengthPrefixed_String));
break;
case 2:
listRescueSkills.Add(fieldReader.ToString(ProtoFieldEncoding.LengthPrefixed_String));
break;
case 3:
message.DangerDistance = fieldReader.ToFloat();
bHasDangerDistance = true;
break;
case 4:
message.SafeDistance = fieldReader.ToFloat();
bHasSafeDistance = true;
break;
case 127:
ProtoBufferRef refBase = fieldReader.ToBytesRef();
if(refBase.Length > 0)
{
var refReader = new ProtoReader(refBase.Buffer, refBase.Start, refBase.Length);Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_DistanceStepScore_Serializer.DeserializeFields_Static(message, refReader);
}
break;
}}
// The arrays are assigned before the required checks, so even when a check below throws, the
// message passed in already holds both arrays. With no entries, they are empty arrays, never null.
message.RescueItems = listRescueItems.ToArray();
message.RescueSkills = listRescueSkills.ToArray();
// DangerDistance is checked before SafeDistance, so a buffer missing both reports tag 3.
if(!bHasDangerDistance) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.RescueMouseAction), 3, "DangerDistance");
if(!bHasSafeDistance) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.RescueMouseAction), 4, "SafeDistance");
		}

		public static SimpleAgentTemplate.RescueMouseAction Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Null or empty input reports DangerDistance, tag 3, because tags 1 and 2 are optional
			// lists and have no required check.
			if(buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.RescueMouseAction), 3, "DangerDistance");
			if(start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if(length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var message = new SimpleAgentTemplate.RescueMouseAction();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_RescueMouseAction_Serializer.Deserialize_Static(buffer, start, length);
		}

		public SimpleAgentTemplate.RescueMouseAction Deserialize(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_RescueMouseAction_Serializer.Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Null is forwarded as (null, 0, 0), so it throws the DangerDistance missing-field
		/// exception.
		/// </summary>
		public SimpleAgentTemplate.RescueMouseAction Deserialize(byte[] buffer)
		{
			if(buffer == null) return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_RescueMouseAction_Serializer.Deserialize_Static(null, 0, 0);
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_RescueMouseAction_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_RescueMouseAction_Serializer.Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Same null mapping as the public overload; the result is the message typed as object.
		/// </summary>
		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			if(buffer == null) return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_RescueMouseAction_Serializer.Deserialize_Static(null, 0, 0);
			return Brivabex.Protocol.Battle.AI.SimpleAgentTemplate_RescueMouseAction_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}
