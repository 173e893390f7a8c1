/*
 * Converts an AcquireEveryDayMissionReward message to and from bytes. Its only field, tag 1, holds
 * a nested mission encoded by MissionSnapshot_Mission_Serializer. Serialization rejects a null
 * message or a null Mission, then writes the nested bytes as the payload of tag 1.
 * Deserialize_Static checks the buffer range, and DeserializeFields_Static then walks a
 * ProtoReader over that range, fills Mission and throws if tag 1 never appeared. The instance and
 * object-typed entry points all funnel into these static methods, so a change there reaches every
 * caller.
 */
using System;



using ProtoSharp;

using ProtoSharp.Inspection;



namespace Brivabex.Protocol.Messages

{
    public class AcquireEveryDayMissionReward_Serializer : IProtoSerializer<AcquireEveryDayMissionReward>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// The three interface properties return the static fields at the end of the class, so
        /// Instance and any other object report the same values.
        /// </summary>
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        public static byte[] Serialize_Static(AcquireEveryDayMissionReward message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            var writer = new ProtoWriter();

            // Mission is required, so a null value fails here before anything is written, instead
            // of producing bytes that DeserializeFields_Static would later reject.
            if (message.Mission == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(AcquireEveryDayMissionReward), 1, "Mission");
            }

            // The mission is serialized to its own byte array first, and that array is then
            // embedded as the bytes of tag 1.
            writer.WriteBytes(1, MissionSnapshot_Mission_Serializer.Serialize_Static(message.Mission));

            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((AcquireEveryDayMissionReward)message);
        }

        public byte[] Serialize(AcquireEveryDayMissionReward message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((AcquireEveryDayMissionReward)message);
        }

        public static void DeserializeFields_Static(AcquireEveryDayMissionReward message, ProtoReader reader)
        {
            bool _mission_Initialized = false;

            // Tags other than 1 match no case and are skipped; if tag 1 occurs more than once, the
            // last one read overwrites Mission.
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        {
                            var tmp = field.ToBytesRef();
                            message.Mission = MissionSnapshot_Mission_Serializer.Deserialize_Static(tmp.Buffer, tmp.Start, tmp.Length);
                            _mission_Initialized = true;
                            break;
                        }
                }
            }

            if (!_mission_Initialized)
            {
                throw new ProtoMissingRequiredFieldException(typeof(AcquireEveryDayMissionReward), 1, "Mission");
            }
        }

        public static AcquireEveryDayMissionReward Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty buffer, or a zero length, cannot contain tag 1, so it is reported as
            // the missing required Mission.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(AcquireEveryDayMissionReward), 1, "Mission");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // Example: with a 10-byte buffer and start 4, length 6 is accepted, while length 7
            // makes start + length 11 and throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var result = new AcquireEveryDayMissionReward();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public AcquireEveryDayMissionReward Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is forwarded as (null, 0, 0), so it ends in the same missing-field
        /// exception as an empty one rather than an ArgumentNullException.
        /// </summary>
        public AcquireEveryDayMissionReward Deserialize(byte[] buffer)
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

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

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

        public static readonly AcquireEveryDayMissionReward_Serializer Instance = new AcquireEveryDayMissionReward_Serializer();

        public static readonly Guid MetaId_Static = new Guid("8ad1433d-0ba5-321a-9230-bc98de1832b9");

        /// <summary>
        /// Both metadata fields are null, so MetaData and ReferenceMetaProviders return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
}
