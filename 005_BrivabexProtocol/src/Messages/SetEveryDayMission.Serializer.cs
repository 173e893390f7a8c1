/*
 * Converts a SetEveryDayMission message to and from bytes. The message holds one required nested
 * mission at tag 1, written and read through MissionSnapshot_Mission_Serializer. Writing fails
 * fast on a null message or Mission. Reading goes from the range checks in Deserialize_Static into
 * DeserializeFields_Static, which loops over the reader's fields and throws after the loop if tag
 * 1 was absent. All instance, interface and object-typed overloads end in these static methods.
 */
using System;



using ProtoSharp;

using ProtoSharp.Inspection;



namespace Brivabex.Protocol.Messages

{
    public class SetEveryDayMission_Serializer : IProtoSerializer<SetEveryDayMission>, IProtoSerializer, IProtoMetaProvider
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
        public static byte[] Serialize_Static(SetEveryDayMission message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            var writer = new ProtoWriter();

            // Rejected here so the writer never produces bytes lacking the required tag 1,
            // mirroring the check after the reading loop.
            if (message.Mission == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SetEveryDayMission), 1, "Mission");
            }

            // The mission's own serialized bytes are written as the length-delimited content of
            // tag 1.
            writer.WriteBytes(1, MissionSnapshot_Mission_Serializer.Serialize_Static(message.Mission));

            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((SetEveryDayMission)message);
        }

        public byte[] Serialize(SetEveryDayMission message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((SetEveryDayMission)message);
        }

        public static void DeserializeFields_Static(SetEveryDayMission message, ProtoReader reader)
        {
            bool _mission_Initialized = false;

            // Unrecognized tags are ignored; if tag 1 repeats, only the last decoded mission is
            // kept.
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

            // The flag is checked only after the loop, because tag 1 may appear anywhere among the
            // fields.
            if (!_mission_Initialized)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SetEveryDayMission), 1, "Mission");
            }
        }

        public static SetEveryDayMission Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null buffer, an empty buffer or a zero length all report the missing Mission,
            // since none can hold tag 1.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SetEveryDayMission), 1, "Mission");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // Example: a 4-byte buffer with start 1 accepts length 3, while length 4 sums to 5 and
            // throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var result = new SetEveryDayMission();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public SetEveryDayMission Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null is passed on as (null, 0, 0), so it fails with the missing-field exception, not an
        /// ArgumentNullException.
        /// </summary>
        public SetEveryDayMission Deserialize(byte[] buffer)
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

        /// <summary>
        /// One shared object is enough, because the class keeps only static state.
        /// </summary>
        public static readonly SetEveryDayMission_Serializer Instance = new SetEveryDayMission_Serializer();

        public static readonly Guid MetaId_Static = new Guid("3e45e269-ce44-30ca-92e5-0fc7d2bbc291");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
}
