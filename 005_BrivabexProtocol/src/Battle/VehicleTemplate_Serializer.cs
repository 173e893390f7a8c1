/*
 * Serializes VehicleTemplate to tagged bytes and parses it back. Unlike the other template
 * serializers alongside it, the vehicle has no string fields, so its own checks in
 * Serialize_Static can reject only a null message. It writes the SceneElementTemplate_Serializer
 * output under tag 127 and then thirteen float and uint32 fields under tags 1 to 6 and 9 to 15.
 * DeserializeFields_Static dispatches on tag, sends tag 127 to SceneElementTemplate_Serializer for
 * the same object, and then requires every one of the thirteen tags. Every other method forwards
 * to these two or to Deserialize_Static.
 */
using System;
using Dvm;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Typed and object-based serializer for VehicleTemplate; the object-based members are explicit
    /// interface implementations.
    /// </summary>
    public class VehicleTemplate_Serializer : IProtoSerializer<VehicleTemplate>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; it holds no state, so all callers can use it.
        /// </summary>
        public static readonly VehicleTemplate_Serializer Instance = new VehicleTemplate_Serializer();

        /// <summary>
        /// Identifier exposed via MetaId.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("42e1f750-7540-3fc5-932c-793779ba9256");

        /// <summary>
        /// Left null, like ReferenceMetaProviders_Static, so both properties return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = default(byte[]);

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = default(IProtoMetaProvider[]);

        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }

        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }

        /// <summary>
        /// With no reference-type fields to validate, the only failure raised here is
        /// ArgumentNullException for a null message, apart from anything
        /// SceneElementTemplate_Serializer throws.
        /// </summary>
        public static byte[] Serialize_Static(VehicleTemplate message)
        {
            if ((message == null))
            {
                throw new ArgumentNullException("message");
            }

            ProtoWriter writer = new ProtoWriter();
            // Base fields are embedded first as a byte field under tag 127; the reader locates
            // them by tag, so their position is not relied on.
            writer.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
            // Tags 1 to 6 are floats written without an encoding argument; the reader uses ToFloat
            // for the same tags.
            writer.WriteFloat(1, message.MaxSpeedOffset);
            writer.WriteFloat(2, message.MaxSpeed);
            writer.WriteFloat(3, message.MinSpeed);
            writer.WriteFloat(4, message.MomentumAcceleration);
            writer.WriteFloat(5, message.MinMomentumAcceleration);
            writer.WriteFloat(6, message.MaxMomentumAcceleration);
            // Tag numbering jumps from 6 to 9; tags 7 and 8 are neither written nor handled when
            // reading, so a stream containing them still parses.
            writer.WriteUInt32(9, message.CheeseTransportHoldTime, ProtoFieldEncoding.Fixed);
            writer.WriteUInt32(10, message.CheeseEatHoldTime, ProtoFieldEncoding.Fixed);
            // The collider offsets at tags 11 and 12 are floats, placed between uint32 fields that
            // all use Fixed encoding.
            writer.WriteFloat(11, message.DriverColliderOffsetX);
            writer.WriteFloat(12, message.DriverColliderOffsetY);
            // Tags 9, 10, 13, 14 and 15 are uint32 in Fixed encoding, matching the reader's
            // ToUInt32(ProtoFieldEncoding.Fixed); changing one side alone would desynchronise
            // them.
            writer.WriteUInt32(13, message.FadeCooldownDuration, ProtoFieldEncoding.Fixed);
            writer.WriteUInt32(14, message.EnergyPotionEatHoldTime, ProtoFieldEncoding.Fixed);
            writer.WriteUInt32(15, message.DisappearCooldownDuration, ProtoFieldEncoding.Fixed);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// A null object passes the cast and throws ArgumentNullException in Serialize_Static; an
        /// object of another type throws InvalidCastException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static(((VehicleTemplate)(message)));
        }

        public byte[] Serialize(VehicleTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static(((VehicleTemplate)(message)));
        }

        /// <summary>
        /// Sets each property as its tag arrives and raises its flag; after the stream ends, all
        /// thirteen flags must be set, or an exception names the first missing field.
        /// </summary>
        public static void DeserializeFields_Static(VehicleTemplate message, ProtoReader reader)
        {
            bool maxSpeedOffsetFieldDeserialized = false;
            bool maxSpeedFieldDeserialized = false;
            bool minSpeedFieldDeserialized = false;
            bool momentumAccelerationFieldDeserialized = false;
            bool minMomentumAccelerationFieldDeserialized = false;
            bool maxMomentumAccelerationFieldDeserialized = false;
            bool cheeseTransportHoldTimeFieldDeserialized = false;
            bool cheeseEatHoldTimeFieldDeserialized = false;
            bool driverColliderOffsetXFieldDeserialized = false;
            bool driverColliderOffsetYFieldDeserialized = false;
            bool fadeCooldownDurationFieldDeserialized = false;
            bool energyPotionEatHoldTimeFieldDeserialized = false;
            bool disappearCooldownDurationFieldDeserialized = false;
            // Tag order in the stream is free; duplicates overwrite, and tags 7, 8 or any other
            // unhandled number are skipped by the switch.
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.MaxSpeedOffset = fieldReader.ToFloat();
                        maxSpeedOffsetFieldDeserialized = true;
                        break;
                    case 2:
                        message.MaxSpeed = fieldReader.ToFloat();
                        maxSpeedFieldDeserialized = true;
                        break;
                    case 3:
                        message.MinSpeed = fieldReader.ToFloat();
                        minSpeedFieldDeserialized = true;
                        break;
                    case 4:
                        message.MomentumAcceleration = fieldReader.ToFloat();
                        momentumAccelerationFieldDeserialized = true;
                        break;
                    case 5:
                        message.MinMomentumAcceleration = fieldReader.ToFloat();
                        minMomentumAccelerationFieldDeserialized = true;
                        break;
                    case 6:
                        message.MaxMomentumAcceleration = fieldReader.ToFloat();
                        maxMomentumAccelerationFieldDeserialized = true;
                        break;
                    case 9:
                        message.CheeseTransportHoldTime = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
                        cheeseTransportHoldTimeFieldDeserialized = true;
                        break;
                    case 10:
                        message.CheeseEatHoldTime = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
                        cheeseEatHoldTimeFieldDeserialized = true;
                        break;
                    case 11:
                        message.DriverColliderOffsetX = fieldReader.ToFloat();
                        driverColliderOffsetXFieldDeserialized = true;
                        break;
                    case 12:
                        message.DriverColliderOffsetY = fieldReader.ToFloat();
                        driverColliderOffsetYFieldDeserialized = true;
                        break;
                    case 13:
                        message.FadeCooldownDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
                        fadeCooldownDurationFieldDeserialized = true;
                        break;
                    case 14:
                        message.EnergyPotionEatHoldTime = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
                        energyPotionEatHoldTimeFieldDeserialized = true;
                        break;
                    case 15:
                        message.DisappearCooldownDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
                        disappearCooldownDurationFieldDeserialized = true;
                        break;
                    // SceneElementTemplate_Serializer decodes tag 127 into this same message via a
                    // sub-reader bounded to the referenced bytes.
                    case 127:
                        ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                        // An empty tag-127 value is skipped, leaving the base properties as the
                        // VehicleTemplate constructor left them; tag 127 is optional because no
                        // flag tracks it.
                        if ((bufferRef.Length > 0))
                        {
                            ProtoReader subReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                            SceneElementTemplate_Serializer.DeserializeFields_Static(message, subReader);
                        }

                        break;
                }
            }

            // Checks follow tag order, 1–6 then 9–15; a stream missing tags 5 and 12 throws for
            // MinMomentumAcceleration, tag 5.
            if ((maxSpeedOffsetFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(VehicleTemplate), 1, "MaxSpeedOffset");
            }

            if ((maxSpeedFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(VehicleTemplate), 2, "MaxSpeed");
            }

            if ((minSpeedFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(VehicleTemplate), 3, "MinSpeed");
            }

            if ((momentumAccelerationFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(VehicleTemplate), 4, "MomentumAcceleration");
            }

            if ((minMomentumAccelerationFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(VehicleTemplate), 5, "MinMomentumAcceleration");
            }

            if ((maxMomentumAccelerationFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(VehicleTemplate), 6, "MaxMomentumAcceleration");
            }

            if ((cheeseTransportHoldTimeFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(VehicleTemplate), 9, "CheeseTransportHoldTime");
            }

            if ((cheeseEatHoldTimeFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(VehicleTemplate), 10, "CheeseEatHoldTime");
            }

            if ((driverColliderOffsetXFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(VehicleTemplate), 11, "DriverColliderOffsetX");
            }

            if ((driverColliderOffsetYFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(VehicleTemplate), 12, "DriverColliderOffsetY");
            }

            if ((fadeCooldownDurationFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(VehicleTemplate), 13, "FadeCooldownDuration");
            }

            if ((energyPotionEatHoldTimeFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(VehicleTemplate), 14, "EnergyPotionEatHoldTime");
            }

            if ((disappearCooldownDurationFieldDeserialized == false))
            {
                throw new ProtoMissingRequiredFieldException(typeof(VehicleTemplate), 15, "DisappearCooldownDuration");
            }
        }

        /// <summary>
        /// Bounds-checks the window, then builds a fresh VehicleTemplate and returns it only after
        /// every required tag was read.
        /// </summary>
        public static VehicleTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null, empty or zero-length input is reported as missing tag 1, MaxSpeedOffset,
            // rather than as a bad argument.
            if (((buffer == null)
                || ((buffer.Length == 0)
                || (length == 0))))
            {
                throw new ProtoMissingRequiredFieldException(typeof(VehicleTemplate), 1, "MaxSpeedOffset");
            }

            // start must fall inside the buffer: for an 8-byte array, 0 to 7 pass and 8 throws.
            if (((start < 0)
                || (start >= buffer.Length)))
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // With an 8-byte array and start 2, any length from 1 to 6 passes (2 + 6 = 8); length
            // 7 gives 9 and throws, as does any negative length.
            if (((length < 0)
                || ((start + length) > buffer.Length)))
            {
                throw new ArgumentOutOfRangeException("length");
            }

            VehicleTemplate message = new VehicleTemplate();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public VehicleTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is routed to (null, 0, 0) and so throws the missing-MaxSpeedOffset
        /// exception.
        /// </summary>
        public VehicleTemplate Deserialize(byte[] buffer)
        {
            if ((buffer == null))
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Same null routing through the object-based interface.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if ((buffer == null))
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
