/*
 * Converts a QueryUserViewsAck to and from tagged binary fields with ProtoSharp. Serialize_Static
 * writes the required result R under tag 1 and each user view as its own tag 2 nested blob.
 * Deserialize_Static validates the buffer slice and passes a new message to
 * DeserializeFields_Static, which reads tags in any order and requires R. This type has no base
 * Event blob, and its list is built directly on the message. The instance and object-typed members
 * forward to the static methods.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using System.Collections.Generic;

    using ProtoSharp;

    public class QueryUserViewsAck_Serializer : IProtoSerializer<QueryUserViewsAck>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Gets the unique identifier of the serialized message class.
        /// </summary>
        public Guid MetaId => MetaId_Static;

        /// <summary>
        /// Gets the meta data of the serialized message class.
        /// </summary>
        public byte[] MetaData => MetaData_Static;

        /// <summary>
        /// Gets the providers of meta data for the types that
        /// the message class references.
        /// </summary>
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

        public static byte[] Serialize_Static(QueryUserViewsAck message)
        {
            if (message == null) throw new ArgumentNullException("message");


            var @__writer = new ProtoWriter();

            // Result R (required)
            @__writer.WriteInt32(1, 
                (Int32)message.R, ProtoFieldEncoding.Base128Signed);

            // IList<UserViewProps>? UserViews
            if (message.UserViews != null)
            {
                // Each view becomes a separate tag 2 field, and a null or empty list writes
                // nothing.
                foreach (var _item1 in message.UserViews)
                {
                    // A null entry aborts serialization with ProtoNullValueException instead of
                    // being skipped.
                    if (_item1 == null) throw new ProtoNullValueException {};

                    @__writer.WriteBytes(2, 
                        UserViewProps_Serializer.Serialize_Static(_item1));
                }
            }

            return @__writer.ToBytesBuffer();
        }

        /// <summary>
        /// Any other runtime type throws InvalidCastException, and null passes the cast and is then
        /// rejected by Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((QueryUserViewsAck)message);
        }

        public byte[] Serialize(QueryUserViewsAck message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((QueryUserViewsAck)message);
        }


        public static void DeserializeFields_Static(QueryUserViewsAck message, ProtoReader reader)
        {
            var @__required = new bool[1];

            // UserViews is replaced with a new List before any field is read, and entries are
            // added to it directly. The property therefore ends up as a List, which is empty when
            // no tag 2 arrives, and any list the message held before is discarded.
            message.UserViews = new List<UserViewProps>();
            ICollection<UserViewProps> @__coll_UserViews = message.UserViews;

            foreach (var field in reader)
            {
                // Tags other than 1 and 2 are ignored, and a repeated tag 1 overwrites R, so the
                // last value wins.
                switch (field.Tag)
                {
                    // Result R (required)
                    case 1:
                        // The cast to Result does not check the range, so an undefined number is
                        // kept as it is.
                        message.R = (QueryUserViewsAck.Result)
                            field.ToInt32(ProtoFieldEncoding.Base128Signed);
                        @__required[0] = true;
                        break;

                    // IList<UserViewProps>? UserViews
                    case 2:
                        var @__field_UserViews = field.ToBytesRef();
                        @__coll_UserViews.Add(
                            UserViewProps_Serializer.Deserialize_Static(
                                @__field_UserViews.Buffer,
                                @__field_UserViews.Start,
                                @__field_UserViews.Length));
                        break;
                }
            }

            // R can appear at any position, so it is checked only after the whole stream is read.
            if (!@__required[0])
            {
                throw new ProtoMissingRequiredFieldException(
                    typeof (QueryUserViewsAck), 1, "R");
            }
            
        }

        public static QueryUserViewsAck Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty buffer cannot hold R, so it fails as missing R before the range
            // checks index into it.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof (QueryUserViewsAck), 1, "R");
            }

            // The slice must satisfy 0 <= start < buffer.Length and start + length <=
            // buffer.Length. For example, a 4-byte buffer with start 1 and length 4 throws for
            // "length".
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new QueryUserViewsAck();

            var reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public QueryUserViewsAck Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer becomes Deserialize_Static(null, 0, 0) and raises the missing-R exception.
        /// </summary>
        public QueryUserViewsAck Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }

            return Deserialize_Static(buffer, 0, buffer.Length);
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

            return Deserialize_Static(buffer, 0, buffer.Length);
        }


        /// <summary>
        /// There is one shared instance, and the class holds no per-instance state.
        /// </summary>
        public static readonly QueryUserViewsAck_Serializer Instance = 
            new QueryUserViewsAck_Serializer();


        public static readonly Guid MetaId_Static = new Guid("e202dcf9-6cf9-3f9e-85b0-b4d2faee4170");

        /// <summary>
        /// MetaData and ReferenceMetaProviders return these nulls.
        /// </summary>
        public static readonly byte[] MetaData_Static =
            null;

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = 
            null;
    }
}
