/*
 * Converts a ContactsSnapshot to and from bytes. Each contact becomes a repeated tag-1 field
 * encoded by ContactsSnapshot_Contact_Serializer, and the two counts go to tags 2 and 3 as
 * unsigned 32-bit values. Serialize_Static writes the fields in tag order.
 * DeserializeFields_Static accepts them in whatever order they arrive, gathers the contacts into a
 * temporary list and copies that list into an array once the input is exhausted. Every public,
 * object-typed and static entry point reduces to Serialize_Static or Deserialize_Static, and
 * Deserialize_Static checks the buffer range before handing a ProtoReader to
 * DeserializeFields_Static.
 */
using System;

using System.Collections.Generic;


using System.Linq;

using ProtoSharp;

using ProtoSharp.Inspection;



namespace Brivabex.Protocol.Messages

{
    public class ContactsSnapshot_Serializer : IProtoSerializer<ContactsSnapshot>, IProtoSerializer, IProtoMetaProvider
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
        public static byte[] Serialize_Static(ContactsSnapshot message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            var writer = new ProtoWriter();

            // A null Contacts writes no tag-1 fields, which reads back as an empty array rather
            // than null.
            if (message.Contacts != null)
            {
                foreach (var item in message.Contacts)
                {
                    // A null element cannot be encoded, so it aborts serialization with
                    // ProtoNullValueException. Fields already written go nowhere, because the
                    // writer is local and never returned.
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }

                    writer.WriteBytes(1, ContactsSnapshot_Contact_Serializer.Serialize_Static(item));
                }
            }

            // The counts are written unconditionally, so even zero values produce tags 2 and 3 and
            // satisfy the required checks on the reading side.
            writer.WriteUInt32(2, message.FollowerCount, ProtoFieldEncoding.Default);

            writer.WriteUInt32(3, message.LikedCount, ProtoFieldEncoding.Default);

            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((ContactsSnapshot)message);
        }

        public byte[] Serialize(ContactsSnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ContactsSnapshot)message);
        }

        public static void DeserializeFields_Static(ContactsSnapshot message, ProtoReader reader)
        {
            // Contacts accumulate in a list because the number of tag-1 fields is unknown until
            // the reader is exhausted.
            ICollection<ContactsSnapshot.Contact> _contacts_Temp = new List<ContactsSnapshot.Contact>();
            bool _followerCount_Initialized = false;
            bool _likedCount_Initialized = false;

            foreach (var field in reader)
            {
                // Unknown tags match no case and are ignored; a repeated tag 2 or 3 keeps the last
                // value read.
                switch (field.Tag)
                {
                    case 1:
                        {
                            var tmp = field.ToBytesRef();
                            _contacts_Temp.Add(ContactsSnapshot_Contact_Serializer.Deserialize_Static(tmp.Buffer, tmp.Start, tmp.Length));
                            break;
                        }

                    case 2:
                        {
                            message.FollowerCount = field.ToUInt32(ProtoFieldEncoding.Default);
                            _followerCount_Initialized = true;
                            break;
                        }

                    case 3:
                        {
                            message.LikedCount = field.ToUInt32(ProtoFieldEncoding.Default);
                            _likedCount_Initialized = true;
                            break;
                        }
                }
            }

            // Contacts is assigned before the required-field checks, so a message passed in by the
            // caller already has its contacts set when a missing-count exception is thrown.
            message.Contacts = _contacts_Temp.ToArray();
            if (!_followerCount_Initialized)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ContactsSnapshot), 2, "FollowerCount");
            }

            if (!_likedCount_Initialized)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ContactsSnapshot), 3, "LikedCount");
            }
        }

        public static ContactsSnapshot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required tag 2, so it is reported as missing
            // FollowerCount, the first required field.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ContactsSnapshot), 2, "FollowerCount");
            }

            // Example: for a 5-byte buffer, start 5 throws here, and start 2 with length 4 gives 6
            // > 5 and throws on length.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var result = new ContactsSnapshot();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(result, reader);
            return result;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ContactsSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null becomes (null, 0, 0) so it reaches the same missing-field exception as an empty
        /// array.
        /// </summary>
        public ContactsSnapshot Deserialize(byte[] buffer)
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
        /// The class keeps only static state, so this one shared object can serve every caller.
        /// </summary>
        public static readonly ContactsSnapshot_Serializer Instance = new ContactsSnapshot_Serializer();

        public static readonly Guid MetaId_Static = new Guid("3969468e-89f4-33d3-9096-50b56e41b7e2");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
}
