/*
 * Converts a SignInConfigContainer to and from bytes; the message consists only of a repeated
 * SignInConfig list under tag 1. Serialize_Static writes each entry as a nested block through
 * SignInConfig_Serializer. DeserializeFields_Static gathers every tag 1 block into a list that
 * becomes the SignIns array. Because there are no required fields, empty input is accepted rather
 * than rejected.
 */
using ProtoSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Users
{
    public class SignInConfigContainer_Serializer : IProtoSerializer<SignInConfigContainer>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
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
        /// A null SignIns writes nothing and gives an empty result, while a list of two entries
        /// writes tag 1 twice. A null entry throws ProtoNullValueException and abandons the partly
        /// written output.
        /// </summary>
        public static byte[] Serialize_Static(SignInConfigContainer message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            var writer = new ProtoWriter();

            if (message.SignIns != null)
            {
                foreach (var item in message.SignIns)
                {
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }

                    writer.WriteBytes(1, SignInConfig_Serializer.Serialize_Static(item));
                }
            }

            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return SignInConfigContainer_Serializer.Serialize_Static((SignInConfigContainer)message);
        }

        public byte[] Serialize(SignInConfigContainer message)
        {
            return SignInConfigContainer_Serializer.Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return SignInConfigContainer_Serializer.Serialize_Static((SignInConfigContainer)message);
        }

        /// <summary>
        /// Entries keep their wire order, and other tags are skipped. SignIns is assigned on every
        /// call, so afterwards it is an array, empty when no tag 1 appeared.
        /// </summary>
        public static void DeserializeFields_Static(SignInConfigContainer message, ProtoReader reader)
        {
            ICollection<SignInConfig> signInsValues = new List<SignInConfig>();
            foreach (var fieldReader in reader)
            {
                switch(fieldReader.Tag)
                {
                    case 1:
                        {
                            var bytesRef = fieldReader.ToBytesRef();
                            signInsValues.Add(SignInConfig_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length));
                            break;
                        }
                }
            }

            message.SignIns = signInsValues.ToArray();
        }

        /// <summary>
        /// Here null or zero-length input returns a fresh container without running
        /// DeserializeFields_Static. In that case SignIns keeps whatever the constructor gives it
        /// instead of being set to an array.
        /// </summary>
        public static SignInConfigContainer Deserialize_Static(byte[] buffer, int start, int length)
        {
            if ((buffer == null || buffer.Length == 0) || (length == 0))
            {
                return new SignInConfigContainer();
            }

            // The range checks still apply to non-empty input. For example, start 0 with length 5
            // on a 3-byte buffer throws for length.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var message = new SignInConfigContainer();

            var reader = new ProtoReader(buffer, start, length);

            SignInConfigContainer_Serializer.DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return SignInConfigContainer_Serializer.Deserialize_Static(buffer, start, length);
        }

        public SignInConfigContainer Deserialize(byte[] buffer, int start, int length)
        {
            return SignInConfigContainer_Serializer.Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null is passed as (null, 0, 0), which returns an empty container instead of throwing.
        /// </summary>
        public SignInConfigContainer Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return SignInConfigContainer_Serializer.Deserialize_Static(null, 0, 0);
            }

            return SignInConfigContainer_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return SignInConfigContainer_Serializer.Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return SignInConfigContainer_Serializer.Deserialize_Static(null, 0, 0);
            }

            return SignInConfigContainer_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        /// <summary>
        /// Shared instance with no instance fields. Its metadata properties return the null static
        /// fields below.
        /// </summary>
        public static readonly SignInConfigContainer_Serializer Instance = new SignInConfigContainer_Serializer();
        public static readonly Guid MetaId_Static = Guid.Parse("fd162926-4c65-33dd-8dad-18331ccebf83");
        public static readonly byte[] MetaData_Static = null;
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
}
