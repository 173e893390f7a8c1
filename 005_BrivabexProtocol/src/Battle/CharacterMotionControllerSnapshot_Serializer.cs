/*
 * Converts CharacterMotionControllerSnapshot objects to and from ProtoSharp's tagged binary
 * format. Serialize_Static walks the fields in ascending tag order. It embeds each nested property
 * as the byte output of that property's own serializer and writes plain numbers directly, and it
 * refuses a snapshot whose required references are null. Reading has two stages:
 * Deserialize_Static checks the byte range and creates an empty snapshot, then
 * DeserializeFields_Static fills it and enforces the required tags once the whole buffer has been
 * read. Every other Serialize and Deserialize member forwards to these static methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Physics;
using ProtoSharp;
using System;
using ProtoSharp;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// ProtoSharp serializer and deserializer for type `CharacterMotionControllerSnapshot`.
    /// </summary>
    public class CharacterMotionControllerSnapshot_Serializer
        : IProtoSerializer<CharacterMotionControllerSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        
        /// <summary>
        /// Shared instance for callers that need an object implementing the serializer interfaces.
        /// Every member forwards to static methods and the class declares no instance field, so one
        /// instance can serve all callers.
        /// </summary>
        public static readonly CharacterMotionControllerSnapshot_Serializer Instance = new CharacterMotionControllerSnapshot_Serializer();
        
        public static readonly Guid MetaId_Static = new Guid("4fc6eccb-9a1a-31e3-8e70-a3a5cb9b7def");
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }
        
        /// <summary>
        /// MetaData and ReferenceMetaProviders return these readonly static fields, which are set
        /// to null here, so callers going through IProtoMetaProvider get null from both.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }
        
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        
        /// <summary>
        /// Encodes a snapshot as tags 1 to 4, 11, 12 and 22 to 30 in ascending order, with tag 24
        /// only when present. Each Changable property becomes a length-delimited field holding its
        /// own serializer's output, so reading it back needs the matching Deserialize_Static. A
        /// null required reference throws ProtoMissingRequiredFieldException naming the tag and
        /// property, and nothing is returned.
        /// </summary>
        public static byte[] Serialize_Static(
            CharacterMotionControllerSnapshot message)
        {
            // A null snapshot fails as an argument error, unlike null nested properties, which
            // fail as missing required fields.
            if (message == null) { throw new ArgumentNullException("message"); }
            var writer = new ProtoWriter();
            
            if (message.CanMove == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 1, "CanMove");
            }
            writer.WriteBytes(1, ChangableBooleanProperty_Serializer.Serialize_Static(message.CanMove));

            if (message.CanRotate == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 2, "CanRotate");
            }
            writer.WriteBytes(2, ChangableBooleanProperty_Serializer.Serialize_Static(message.CanRotate));

            if (message.MaxSpeed == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 3, "MaxSpeed");
            }
            writer.WriteBytes(3, ChangableFloatProperty_Serializer.Serialize_Static(message.MaxSpeed));

            if (message.MotionMode == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 4, "MotionMode");
            }
            writer.WriteBytes(4, ChangableEnumProperty_Serializer.Serialize_Static(message.MotionMode));

            // InputDirection is written with no null check, and the reader requires tag 11 again,
            // so every encoded snapshot carries it.
            writer.WriteBytes(11, Vector2DSerializer.Instance.Serialize(message.InputDirection));

            writer.WriteFloat(12, message.InputMagnitude);

            if (message.MomentumAcceleration == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 22, "MomentumAcceleration");
            }
            writer.WriteBytes(22, ChangableFloatProperty_Serializer.Serialize_Static(message.MomentumAcceleration));

            // ZigZag maps 0, -1, 1, -2 to 0, 1, 2, 3, so a mask of -1 is encoded as 1 instead of a
            // large unsigned number. Tag 23 must be read back with the same encoding or the value
            // comes back wrong.
            writer.WriteInt32(23, message.CollisionLayerMask, ProtoFieldEncoding.ZigZag);

            // UniformDestination is the only optional field. Tag 24 is left out when it has no
            // value, and the reader keeps no flag for it, so its absence is accepted.
            if (message.UniformDestination != null)
            {
                writer.WriteBytes(24, Vector2DSerializer.Instance.Serialize(message.UniformDestination.Value));
            }

            if (message.SolveType == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 25, "SolveType");
            }
            writer.WriteBytes(25, ChangableEnumProperty_Serializer.Serialize_Static(message.SolveType));

            if (message.BounceVelocityCoefficient == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 26, "BounceVelocityCoefficient");
            }
            writer.WriteBytes(26, ChangableFloatProperty_Serializer.Serialize_Static(message.BounceVelocityCoefficient));

            if (message.BounceMaxSpeed == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 27, "BounceMaxSpeed");
            }
            writer.WriteBytes(27, ChangableFloatProperty_Serializer.Serialize_Static(message.BounceMaxSpeed));

            writer.WriteFloat(28, message.KnockbackMaxSpeed);

            writer.WriteFloat(29, message.KnockbackMomentumAcceleration);

            // The stop time is stored at a fixed width rather than as a varint. Tag 30 must be
            // read back with the same Fixed encoding.
            writer.WriteUInt32(30, message.KnockbackStopTime, ProtoFieldEncoding.Fixed);

            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Entry point for callers holding the snapshot as object. A value of another type fails
        /// the cast with InvalidCastException before any encoding.
        /// </summary>
        public static byte[] SerializeObject_Static(
            object message)
        {
            return Serialize_Static((CharacterMotionControllerSnapshot) message);
        }
        
        public byte[] Serialize(CharacterMotionControllerSnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((CharacterMotionControllerSnapshot) message);
        }

        /// <summary>
        /// Fills an existing snapshot from a reader, so the caller chooses the target object;
        /// Deserialize_Static passes a fresh one. Fields are assigned as they arrive, so a snapshot
        /// that later fails a required check has already been partly overwritten.
        /// </summary>
        public static void DeserializeFields_Static(
            CharacterMotionControllerSnapshot message,
            ProtoReader reader)
        {
            // Each flag records whether its required tag was seen. UniformDestination has no flag
            // because it is optional.
            bool hasField_CanMove = false;
            bool hasField_CanRotate = false;
            bool hasField_MaxSpeed = false;
            bool hasField_MotionMode = false;
            bool hasField_InputDirection = false;
            bool hasField_InputMagnitude = false;
            bool hasField_MomentumAcceleration = false;
            bool hasField_CollisionLayerMask = false;
            bool hasField_SolveType = false;
            bool hasField_BounceVelocityCoefficient = false;
            bool hasField_BounceMaxSpeed = false;
            bool hasField_KnockbackMaxSpeed = false;
            bool hasField_KnockbackMomentumAcceleration = false;
            bool hasField_KnockbackStopTime = false;
            
            // Each iteration yields one field. Tags with no case below, such as 5 or 31, match
            // nothing in the switch and are ignored. When a tag appears twice, the value from its
            // last occurrence is kept.
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                    {
                        var bufferRef = fieldReader.ToBytesRef();
                        message.CanMove = ChangableBooleanProperty_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                        hasField_CanMove = true;
                    }
                    break;
                    case 2:
                    {
                        var bufferRef = fieldReader.ToBytesRef();
                        message.CanRotate = ChangableBooleanProperty_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                        hasField_CanRotate = true;
                    }
                    break;
                    case 3:
                    {
                        var bufferRef = fieldReader.ToBytesRef();
                        message.MaxSpeed = ChangableFloatProperty_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                        hasField_MaxSpeed = true;
                    }
                    break;
                    case 4:
                    {
                        var bufferRef = fieldReader.ToBytesRef();
                        message.MotionMode = ChangableEnumProperty_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                        hasField_MotionMode = true;
                    }
                    break;
                    case 11:
                    {
                        var bufferRef = fieldReader.ToBytesRef();
                        message.InputDirection = Vector2DSerializer.Instance.Deserialize(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                        hasField_InputDirection = true;
                    }
                    break;
                    case 12:
                    {
                        message.InputMagnitude = fieldReader.ToFloat();
                        hasField_InputMagnitude = true;
                    }
                    break;
                    case 22:
                    {
                        var bufferRef = fieldReader.ToBytesRef();
                        message.MomentumAcceleration = ChangableFloatProperty_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                        hasField_MomentumAcceleration = true;
                    }
                    break;
                    case 23:
                    {
                        // This must decode with ZigZag to match the writer at tag 23.
                        message.CollisionLayerMask = fieldReader.ToInt32(ProtoFieldEncoding.ZigZag);
                        hasField_CollisionLayerMask = true;
                    }
                    break;
                    case 24:
                    {
                        // No flag is set here. If tag 24 is absent, the property keeps the value
                        // the snapshot already had, which for a new snapshot is its constructor
                        // default.
                        var bufferRef = fieldReader.ToBytesRef();
                        message.UniformDestination = Vector2DSerializer.Instance.Deserialize(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                    }
                    break;
                    case 25:
                    {
                        var bufferRef = fieldReader.ToBytesRef();
                        message.SolveType = ChangableEnumProperty_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                        hasField_SolveType = true;
                    }
                    break;
                    case 26:
                    {
                        var bufferRef = fieldReader.ToBytesRef();
                        message.BounceVelocityCoefficient = ChangableFloatProperty_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                        hasField_BounceVelocityCoefficient = true;
                    }
                    break;
                    case 27:
                    {
                        var bufferRef = fieldReader.ToBytesRef();
                        message.BounceMaxSpeed = ChangableFloatProperty_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                        hasField_BounceMaxSpeed = true;
                    }
                    break;
                    case 28:
                    {
                        message.KnockbackMaxSpeed = fieldReader.ToFloat();
                        hasField_KnockbackMaxSpeed = true;
                    }
                    break;
                    case 29:
                    {
                        message.KnockbackMomentumAcceleration = fieldReader.ToFloat();
                        hasField_KnockbackMomentumAcceleration = true;
                    }
                    break;
                    case 30:
                    {
                        message.KnockbackStopTime = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
                        hasField_KnockbackStopTime = true;
                    }
                    break;
                }
            }
            
            // The required checks run only after the whole buffer has been read, in ascending tag
            // order, so the exception names the lowest missing tag. For example, a buffer holding
            // only tags 1 to 4 fails on InputDirection at tag 11.
            if (!hasField_CanMove)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 1, "CanMove");
            }
            if (!hasField_CanRotate)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 2, "CanRotate");
            }
            if (!hasField_MaxSpeed)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 3, "MaxSpeed");
            }
            if (!hasField_MotionMode)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 4, "MotionMode");
            }
            if (!hasField_InputDirection)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 11, "InputDirection");
            }
            if (!hasField_InputMagnitude)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 12, "InputMagnitude");
            }
            if (!hasField_MomentumAcceleration)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 22, "MomentumAcceleration");
            }
            if (!hasField_CollisionLayerMask)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 23, "CollisionLayerMask");
            }
            if (!hasField_SolveType)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 25, "SolveType");
            }
            if (!hasField_BounceVelocityCoefficient)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 26, "BounceVelocityCoefficient");
            }
            if (!hasField_BounceMaxSpeed)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 27, "BounceMaxSpeed");
            }
            if (!hasField_KnockbackMaxSpeed)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 28, "KnockbackMaxSpeed");
            }
            if (!hasField_KnockbackMomentumAcceleration)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 29, "KnockbackMomentumAcceleration");
            }
            if (!hasField_KnockbackStopTime)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 30, "KnockbackStopTime");
            }
        }

        /// <summary>
        /// Validates the range, creates an empty snapshot and passes it to DeserializeFields_Static
        /// with a reader limited to the length bytes that begin at start.
        /// </summary>
        public static CharacterMotionControllerSnapshot Deserialize_Static(
            byte[] buffer,
            int start,
            int length)
        {
            
            // A null or empty buffer, or a length of zero, is reported as missing CanMove, the
            // first required tag, because such input holds no fields at all. This test runs before
            // the range checks, so a zero length with any start still produces this exception.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(CharacterMotionControllerSnapshot), 1, "CanMove");
            }
            // start must index a real byte: for a 10-byte buffer, a start of 10 is rejected.
            if (start < 0 || start >= buffer.Length) { throw new ArgumentOutOfRangeException("start"); }
            // The range must end within the buffer: with 10 bytes and a start of 4, a length of 6
            // passes and a length of 7 throws.
            if (length < 0 || start + length > buffer.Length) { throw new ArgumentOutOfRangeException("length"); }
            CharacterMotionControllerSnapshot message = new CharacterMotionControllerSnapshot();
            
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            
            return message;
        }

        public static object DeserializeObject_Static(
            byte[] buffer,
            int start,
            int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public CharacterMotionControllerSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// A null buffer is passed on as (null, 0, 0), so it raises the missing-CanMove exception
        /// rather than ArgumentNullException.
        /// </summary>
        public CharacterMotionControllerSnapshot Deserialize(byte[] buffer)
        {
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            else { return Deserialize_Static(buffer, 0, buffer.Length); }
        }

        /// <summary>
        /// The IProtoSerializer forms return the snapshot as object and follow the same rules as
        /// the typed overloads.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null) { return Deserialize_Static(null, 0, 0); }
            else { return Deserialize_Static(buffer, 0, buffer.Length); }
        }
    }
}
