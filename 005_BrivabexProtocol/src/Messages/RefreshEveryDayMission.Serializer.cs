/*
 * Converts a RefreshEveryDayMission message to and from bytes. Its single required field, tag 1,
 * carries a mission encoded by MissionSnapshot_Mission_Serializer as an embedded byte block.
 * Serialize_Static checks the message and its Mission for null before writing. Deserialize_Static
 * checks the buffer range before DeserializeFields_Static scans the fields and confirms that tag 1
 * was seen. The interface and object-typed overloads only cast or forward to these static methods.
 */
using System;



using ProtoSharp;

using ProtoSharp.Inspection;



namespace Brivabex.Protocol.Messages

{
    public class RefreshEveryDayMission_Serializer : IProtoSerializer<RefreshEveryDayMission>, IProtoSerializer, IProtoMetaProvider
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
        public static byte[] Serialize_Static(RefreshEveryDayMission message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            var writer = new ProtoWriter();

            // A missing Mission raises the same exception type the reader uses, so both directions
            // reject a message without tag 1.
            if (message.Mission == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(RefreshEveryDayMission), 1, "Mission");
            }

            // The nested mission is encoded separately, and its bytes become the payload of tag 1.
            writer.WriteBytes(1, MissionSnapshot_Mission_Serializer.Serialize_Static(message.Mission));

            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((RefreshEveryDayMission)message);
        }

        public byte[] Serialize(RefreshEveryDayMission message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((RefreshEveryDayMission)message);
        }

        public static void DeserializeFields_Static(RefreshEveryDayMission message, ProtoReader reader)
        {
            bool _mission_Initialized = false;

            // Any tag other than 1 is skipped; a second tag 1 replaces the mission decoded from
            // the first.
            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        {
                            // The mission is decoded from the slice of the buffer that ToBytesRef
                            // points to.
                            var tmp = field.ToBytesRef();
                            message.Mission = MissionSnapshot_Mission_Serializer.Deserialize_Static(tmp.Buffer, tmp.Start, tmp.Length);
                            _mission_Initialized = true;
                            break;
                        }
                }
            }

            if (!_mission_Initialized)
            {
                throw new ProtoMissingRequiredFieldException(typeof(RefreshEveryDayMission), 1, "Mission");
            }
        }

        public static RefreshEveryDayMission Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null or empty input cannot contain tag 1, so it is reported as missing Mission.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(RefreshEveryDayMission), 1, "Mission");
            }

            // Example: a 6-byte buffer rejects start 6 here; start 2 with length 5 reaches 7 and
            // fails the length check below.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var result = new RefreshEveryDayMission();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public RefreshEveryDayMission Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null array takes the (null, 0, 0) route into the missing-Mission exception.
        /// </summary>
        public RefreshEveryDayMission Deserialize(byte[] buffer)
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

        public static readonly RefreshEveryDayMission_Serializer Instance = new RefreshEveryDayMission_Serializer();

        public static readonly Guid MetaId_Static = new Guid("fd841c55-671c-318d-9fa5-c13391635037");

        /// <summary>
        /// Both metadata fields are null, so the matching properties return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
}
