/*
 * Converts a MissionSnapshot to and from bytes. Tag 1 is an optional reset time written as a
 * 64-bit integer with the Fixed encoding, and tag 3 is a required refresh count. Tags 4, 5 and 6
 * are repeated mission lists, each element encoded by MissionSnapshot_Mission_Serializer. Tag 2 is
 * neither written nor read. On the way in, DeserializeFields_Static installs three new lists on
 * the message first and appends to them as fields arrive, so the lists fill in place rather than
 * being copied at the end. Deserialize_Static validates the buffer range before this, and every
 * other entry point delegates to these static methods.
 */
using System;

using System.Collections.Generic;


using ProtoSharp;

using ProtoSharp.Inspection;



namespace Brivabex.Protocol.Messages

{
    public class MissionSnapshot_Serializer : IProtoSerializer<MissionSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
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
        public static byte[] Serialize_Static(MissionSnapshot message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            var writer = new ProtoWriter();

            // NextEveryDayResetTime is nullable; when it has no value, tag 1 is omitted and the
            // reader leaves the property unset.
            if (message.NextEveryDayResetTime != null)
            {
                writer.WriteInt64(1, message.NextEveryDayResetTime.Value, ProtoFieldEncoding.Fixed);
            }

            // RefreshCount is always written, even when zero, because the reader requires tag 3.
            writer.WriteUInt32(3, message.RefreshCount, ProtoFieldEncoding.Default);

            // Each list is emitted as one tag per element, in list order. A null list writes
            // nothing and reads back as an empty list, not null.
            if (message.EveryDayProcessMissions != null)
            {
                foreach (var item in message.EveryDayProcessMissions)
                {
                    // A null element aborts with ProtoNullValueException, and the partial output
                    // in the local writer is discarded; the same rule holds for the two lists
                    // below.
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }

                    writer.WriteBytes(4, MissionSnapshot_Mission_Serializer.Serialize_Static(item));
                }
            }

            if (message.EveryDayCompletedMissions != null)
            {
                foreach (var item in message.EveryDayCompletedMissions)
                {
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }

                    writer.WriteBytes(5, MissionSnapshot_Mission_Serializer.Serialize_Static(item));
                }
            }

            if (message.EveryDayRefreshedMissions != null)
            {
                foreach (var item in message.EveryDayRefreshedMissions)
                {
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }

                    writer.WriteBytes(6, MissionSnapshot_Mission_Serializer.Serialize_Static(item));
                }
            }

            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((MissionSnapshot)message);
        }

        public byte[] Serialize(MissionSnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((MissionSnapshot)message);
        }

        public static void DeserializeFields_Static(MissionSnapshot message, ProtoReader reader)
        {
            bool _refreshCount_Initialized = false;
            // The lists are assigned to the message before parsing and the locals alias them, so
            // each Add in the loop lands directly on the message.
            message.EveryDayProcessMissions = new List<MissionSnapshot.Mission>();
            ICollection<MissionSnapshot.Mission> _everyDayProcessMissions_Temp = message.EveryDayProcessMissions;
            message.EveryDayCompletedMissions = new List<MissionSnapshot.Mission>();
            ICollection<MissionSnapshot.Mission> _everyDayCompletedMissions_Temp = message.EveryDayCompletedMissions;
            message.EveryDayRefreshedMissions = new List<MissionSnapshot.Mission>();
            ICollection<MissionSnapshot.Mission> _everyDayRefreshedMissions_Temp = message.EveryDayRefreshedMissions;

            foreach (var field in reader)
            {
                // Tags other than 1, 3, 4, 5 and 6 are ignored. A repeated tag 1 or 3 keeps the
                // last value, while repeated tags 4, 5 or 6 append in input order.
                switch (field.Tag)
                {
                    case 1:
                        {
                            // Unlike RefreshCount, the reset time has no initialized flag because
                            // it is optional.
                            message.NextEveryDayResetTime = field.ToInt64(ProtoFieldEncoding.Fixed);
                            break;
                        }

                    case 3:
                        {
                            message.RefreshCount = field.ToUInt32(ProtoFieldEncoding.Default);
                            _refreshCount_Initialized = true;
                            break;
                        }

                    case 4:
                        {
                            // ToBytesRef gives the buffer, start and length of the embedded
                            // mission, which is decoded directly from that slice.
                            var tmp = field.ToBytesRef();
                            _everyDayProcessMissions_Temp.Add(MissionSnapshot_Mission_Serializer.Deserialize_Static(tmp.Buffer, tmp.Start, tmp.Length));
                            break;
                        }

                    case 5:
                        {
                            var tmp = field.ToBytesRef();
                            _everyDayCompletedMissions_Temp.Add(MissionSnapshot_Mission_Serializer.Deserialize_Static(tmp.Buffer, tmp.Start, tmp.Length));
                            break;
                        }

                    case 6:
                        {
                            var tmp = field.ToBytesRef();
                            _everyDayRefreshedMissions_Temp.Add(MissionSnapshot_Mission_Serializer.Deserialize_Static(tmp.Buffer, tmp.Start, tmp.Length));
                            break;
                        }
                }
            }

            // Only RefreshCount is required; any of the three lists may end up empty.
            if (!_refreshCount_Initialized)
            {
                throw new ProtoMissingRequiredFieldException(typeof(MissionSnapshot), 3, "RefreshCount");
            }
        }

        public static MissionSnapshot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input is reported as missing RefreshCount, the only required field.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(MissionSnapshot), 3, "RefreshCount");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // Example: with an 8-byte buffer, start 3 and length 5 give 8 and pass, while length 6
            // gives 9 and throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var result = new MissionSnapshot();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public MissionSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null array is routed as (null, 0, 0) into the missing-field exception in
        /// Deserialize_Static.
        /// </summary>
        public MissionSnapshot Deserialize(byte[] buffer)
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

        public static readonly MissionSnapshot_Serializer Instance = new MissionSnapshot_Serializer();

        public static readonly Guid MetaId_Static = new Guid("d6fcedc5-4aa7-3010-9204-69fee432ec05");

        /// <summary>
        /// Both metadata fields are null, so MetaData and ReferenceMetaProviders return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
}
