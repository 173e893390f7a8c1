/*
 * Converts an EveryDayMission to and from its tagged binary form with ProtoWriter and ProtoReader.
 * Serialize_Static writes ResetTime as UTF-8 under tag 1, writes each MissionGroupList as a nested
 * byte block under tag 2 through MissionGroupList_Serializer, and writes five unsigned counters as
 * varints under tags 3 to 7. Deserialize_Static checks the buffer range and then hands off to
 * DeserializeFields_Static. That method reads fields in whatever order they arrive and only
 * afterwards demands that tags 1 and 3 to 7 were seen. Every other Serialize and Deserialize
 * member forwards to these static methods, so an instance holds no state of its own.
 */
using ProtoSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Users
{
    public class EveryDayMission_Serializer : IProtoSerializer<EveryDayMission>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// MetaId, MetaData and ReferenceMetaProviders return the static values declared at the end
        /// of the class, so MetaData and ReferenceMetaProviders return null.
        /// </summary>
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
        /// A null message throws ArgumentNullException, and a null ResetTime throws
        /// ProtoMissingRequiredFieldException before anything is written. A null MissionGroupLists
        /// is allowed and simply writes no tag 2 fields.
        /// </summary>
        public static byte[] Serialize_Static(EveryDayMission message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            var writer = new ProtoWriter();

            if (message.ResetTime == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(EveryDayMission), 1, "ResetTime");
            }

            writer.WriteString(1, message.ResetTime, ProtoFieldEncoding.Utf8);

            if (message.MissionGroupLists != null)
            {
                // Each group becomes its own tag 2 field, so a list of three groups writes tag 2
                // three times. A null entry aborts the whole call with ProtoNullValueException.
                foreach (var item in message.MissionGroupLists)
                {
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }

                    writer.WriteBytes(2, MissionGroupList_Serializer.Serialize_Static(item));
                }
            }

            // The counters are value types, so all five are written on every call, including when
            // they are zero.
            writer.WriteUInt32(3, message.EveryDayMissionCount, ProtoFieldEncoding.Varint);

            writer.WriteUInt32(4, message.EveryDayMissionMaxCount, ProtoFieldEncoding.Varint);

            writer.WriteUInt32(5, message.FreeRefreshCount, ProtoFieldEncoding.Varint);

            writer.WriteUInt32(6, message.RefreshConsumeDiamond, ProtoFieldEncoding.Varint);

            writer.WriteUInt32(7, message.RefreshQueue, ProtoFieldEncoding.Varint);

            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// This is the untyped entry point. The cast throws InvalidCastException for any other
        /// type, and a null object reaches Serialize_Static as null and gets ArgumentNullException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return EveryDayMission_Serializer.Serialize_Static((EveryDayMission)message);
        }

        public byte[] Serialize(EveryDayMission message)
        {
            return EveryDayMission_Serializer.Serialize_Static(message);
        }
        
        /// <summary>
        /// Same cast rules as SerializeObject_Static.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return EveryDayMission_Serializer.Serialize_Static((EveryDayMission)message);
        }

        /// <summary>
        /// Fills an existing message from the reader. Tags other than 1 to 7 have no case and are
        /// skipped. A scalar tag that appears twice keeps the last value read, because each case
        /// simply overwrites the property.
        /// </summary>
        public static void DeserializeFields_Static(EveryDayMission message, ProtoReader reader)
        {
            var resetTimeParsed = false;
            // Groups are gathered here and assigned only after the loop. As a result
            // MissionGroupLists ends up as an empty array, not null, when no tag 2 arrives.
            ICollection<MissionGroupList> missionGroupListsValues = new List<MissionGroupList>();
            var everyDayMissionCountParsed = false;
            var everyDayMissionMaxCountParsed = false;
            var freeRefreshCountParsed = false;
            var refreshConsumeDiamondParsed = false;
            var refreshQueueParsed = false;
            foreach (var fieldReader in reader)
            {
                switch(fieldReader.Tag)
                {
                    case 1:
                        {
                            message.ResetTime = fieldReader.ToString(ProtoFieldEncoding.Utf8);
                            resetTimeParsed = true;
                            break;
                        }
                    case 2:
                        {
                            var bytesRef = fieldReader.ToBytesRef();
                            missionGroupListsValues.Add(MissionGroupList_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
                            break;
                        }
                    case 3:
                        {
                            message.EveryDayMissionCount = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                            everyDayMissionCountParsed = true;
                            break;
                        }
                    case 4:
                        {
                            message.EveryDayMissionMaxCount = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                            everyDayMissionMaxCountParsed = true;
                            break;
                        }
                    case 5:
                        {
                            message.FreeRefreshCount = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                            freeRefreshCountParsed = true;
                            break;
                        }
                    case 6:
                        {
                            message.RefreshConsumeDiamond = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                            refreshConsumeDiamondParsed = true;
                            break;
                        }
                    case 7:
                        {
                            message.RefreshQueue = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                            refreshQueueParsed = true;
                            break;
                        }
                }
            }

            // The required checks run after the loop, so the fields may arrive in any order. This
            // ResetTime check comes before the array assignment, so a message missing ResetTime
            // throws with MissionGroupLists not yet set.
            if (!resetTimeParsed)
            {
                throw new ProtoMissingRequiredFieldException(typeof(EveryDayMission), 1, "ResetTime");
            }

            message.MissionGroupLists = missionGroupListsValues.ToArray();

            if (!everyDayMissionCountParsed)
            {
                throw new ProtoMissingRequiredFieldException(typeof(EveryDayMission), 3, "EveryDayMissionCount");
            }

            if (!everyDayMissionMaxCountParsed)
            {
                throw new ProtoMissingRequiredFieldException(typeof(EveryDayMission), 4, "EveryDayMissionMaxCount");
            }

            if (!freeRefreshCountParsed)
            {
                throw new ProtoMissingRequiredFieldException(typeof(EveryDayMission), 5, "FreeRefreshCount");
            }

            if (!refreshConsumeDiamondParsed)
            {
                throw new ProtoMissingRequiredFieldException(typeof(EveryDayMission), 6, "RefreshConsumeDiamond");
            }

            if (!refreshQueueParsed)
            {
                throw new ProtoMissingRequiredFieldException(typeof(EveryDayMission), 7, "RefreshQueue");
            }
        }

        /// <summary>
        /// A null or empty buffer, or a length of 0, throws the missing-ResetTime exception, since
        /// such input cannot hold a required field. Otherwise start must lie inside the buffer and
        /// start plus length must not pass its end. For example, an 8-byte buffer with start 4 and
        /// length 6 gives 10, which throws for length.
        /// </summary>
        public static EveryDayMission Deserialize_Static(byte[] buffer, int start, int length)
        {
            if ((buffer == null || buffer.Length == 0) || (length == 0))
            {
                throw new ProtoMissingRequiredFieldException(typeof(EveryDayMission), 1, "ResetTime");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var message = new EveryDayMission();

            var reader = new ProtoReader(buffer, start, length);

            EveryDayMission_Serializer.DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return EveryDayMission_Serializer.Deserialize_Static(buffer, start, length);
        }

        public EveryDayMission Deserialize(byte[] buffer, int start, int length)
        {
            return EveryDayMission_Serializer.Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is passed on as (null, 0, 0), so it reaches the same empty-input exception
        /// instead of failing on buffer.Length.
        /// </summary>
        public EveryDayMission Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return EveryDayMission_Serializer.Deserialize_Static(null, 0, 0);
            }

            return EveryDayMission_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return EveryDayMission_Serializer.Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return EveryDayMission_Serializer.Deserialize_Static(null, 0, 0);
            }

            return EveryDayMission_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        /// <summary>
        /// Shared instance for callers that need an IProtoSerializer object; it has no instance
        /// fields.
        /// </summary>
        public static readonly EveryDayMission_Serializer Instance = new EveryDayMission_Serializer();
        /// <summary>
        /// Fixed identifier returned by MetaId.
        /// </summary>
        public static readonly Guid MetaId_Static = Guid.Parse("fc30ee6d-9b57-3a9e-8817-2263c7f98793");
        public static readonly byte[] MetaData_Static = null;
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
}
