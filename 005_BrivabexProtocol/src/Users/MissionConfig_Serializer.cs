/*
 * Converts a MissionConfig to and from bytes by nesting two other messages: Rewards under tag 1
 * through RewardList_Serializer, and EveryDayMission under tag 2 through
 * EveryDayMission_Serializer. Serialize_Static refuses a null for either one before writing it.
 * DeserializeFields_Static decodes each tag from its slice of the input buffer and checks
 * afterwards that both tags appeared. The remaining Serialize and Deserialize members are thin
 * wrappers around these static methods.
 */
using ProtoSharp;
using System;

namespace Brivabex.Protocol.Users
{
    public class MissionConfig_Serializer : IProtoSerializer<MissionConfig>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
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
        
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }

        /// <summary>
        /// Rewards is checked and written before EveryDayMission is checked. So a null
        /// EveryDayMission throws only after the Rewards bytes have already been produced, and the
        /// writer is discarded either way.
        /// </summary>
        public static byte[] Serialize_Static(MissionConfig message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            var writer = new ProtoWriter();

            if (message.Rewards == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(MissionConfig), 1, "Rewards");
            }

            writer.WriteBytes(1, RewardList_Serializer.Serialize_Static(message.Rewards));

            if (message.EveryDayMission == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(MissionConfig), 2, "EveryDayMission");
            }

            writer.WriteBytes(2, EveryDayMission_Serializer.Serialize_Static(message.EveryDayMission));

            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Untyped entry point. An object of another type throws InvalidCastException at the cast,
        /// and null ends in ArgumentNullException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return MissionConfig_Serializer.Serialize_Static((MissionConfig)message);
        }

        public byte[] Serialize(MissionConfig message)
        {
            return MissionConfig_Serializer.Serialize_Static(message);
        }
        
        /// <summary>
        /// Same cast rules as SerializeObject_Static.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return MissionConfig_Serializer.Serialize_Static((MissionConfig)message);
        }

        /// <summary>
        /// Tags other than 1 and 2 are skipped, and a repeated tag replaces the earlier nested
        /// object. Each nested decode works on the byte range inside the original buffer that
        /// ToBytesRef reports.
        /// </summary>
        public static void DeserializeFields_Static(MissionConfig message, ProtoReader reader)
        {
            var rewardsParsed = false;
            var everyDayMissionParsed = false;
            foreach (var fieldReader in reader)
            {
                switch(fieldReader.Tag)
                {
                    case 1:
                        {
                            var bytesRef = fieldReader.ToBytesRef();
                            message.Rewards = RewardList_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                            rewardsParsed = true;
                            break;
                        }
                    case 2:
                        {
                            var bytesRef = fieldReader.ToBytesRef();
                            // An EveryDayMission block of zero length throws here, even though the
                            // outer tag was present. This happens because
                            // EveryDayMission_Serializer.Deserialize_Static rejects a length of 0
                            // as a missing ResetTime.
                            message.EveryDayMission = EveryDayMission_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                            everyDayMissionParsed = true;
                            break;
                        }
                }
            }

            if (!rewardsParsed)
            {
                throw new ProtoMissingRequiredFieldException(typeof(MissionConfig), 1, "Rewards");
            }

            if (!everyDayMissionParsed)
            {
                throw new ProtoMissingRequiredFieldException(typeof(MissionConfig), 2, "EveryDayMission");
            }
        }

        /// <summary>
        /// Empty or null input throws the missing-Rewards exception. Otherwise start must lie
        /// within the buffer and start plus length must not pass its end.
        /// </summary>
        public static MissionConfig Deserialize_Static(byte[] buffer, int start, int length)
        {
            if ((buffer == null || buffer.Length == 0) || (length == 0))
            {
                throw new ProtoMissingRequiredFieldException(typeof(MissionConfig), 1, "Rewards");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var message = new MissionConfig();

            var reader = new ProtoReader(buffer, start, length);

            MissionConfig_Serializer.DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return MissionConfig_Serializer.Deserialize_Static(buffer, start, length);
        }

        public MissionConfig Deserialize(byte[] buffer, int start, int length)
        {
            return MissionConfig_Serializer.Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null is passed on as (null, 0, 0), so it takes the empty-input path and throws.
        /// </summary>
        public MissionConfig Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return MissionConfig_Serializer.Deserialize_Static(null, 0, 0);
            }

            return MissionConfig_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return MissionConfig_Serializer.Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return MissionConfig_Serializer.Deserialize_Static(null, 0, 0);
            }

            return MissionConfig_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        /// <summary>
        /// Shared instance with no instance fields. Its MetaData and ReferenceMetaProviders return
        /// the null static fields below.
        /// </summary>
        public static readonly MissionConfig_Serializer Instance = new MissionConfig_Serializer();
        public static readonly Guid MetaId_Static = Guid.Parse("7ccc3c15-288e-39f5-b19e-4804e7f318ee");
        public static readonly byte[] MetaData_Static = null;
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
}
