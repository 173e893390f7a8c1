/*
 * Converts a RuneConfig to and from bytes. RunePage is nested under tag 1 through
 * RunePageConfig_Serializer, RuneList is nested under tag 2 through RuneTemplateList_Serializer,
 * and UnlockLevel is a varint under tag 3. All three fields are required: serializing rejects null
 * nested objects, and deserializing collects fields in any order before checking that each tag was
 * seen. Every public and interface member routes into Serialize_Static or Deserialize_Static.
 */
using ProtoSharp;
using System;

namespace Brivabex.Protocol.Users
{
    public class RuneConfig_Serializer : IProtoSerializer<RuneConfig>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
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
        /// Both nested objects are null-checked before use. UnlockLevel is a value type and is
        /// always written, so 0 is emitted as an explicit field rather than left out.
        /// </summary>
        public static byte[] Serialize_Static(RuneConfig message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            var writer = new ProtoWriter();

            if (message.RunePage == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(RuneConfig), 1, "RunePage");
            }

            writer.WriteBytes(1, RunePageConfig_Serializer.Serialize_Static(message.RunePage));

            if (message.RuneList == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(RuneConfig), 2, "RuneList");
            }

            writer.WriteBytes(2, RuneTemplateList_Serializer.Serialize_Static(message.RuneList));

            writer.WriteUInt32(3, message.UnlockLevel, ProtoFieldEncoding.Varint);

            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Object entry point. A non-RuneConfig argument throws InvalidCastException at the cast,
        /// and null ends in ArgumentNullException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return RuneConfig_Serializer.Serialize_Static((RuneConfig)message);
        }

        public byte[] Serialize(RuneConfig message)
        {
            return RuneConfig_Serializer.Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return RuneConfig_Serializer.Serialize_Static((RuneConfig)message);
        }

        /// <summary>
        /// Each parsed flag records that its tag arrived at least once, and a later duplicate
        /// overwrites the property. Unrecognised tags have no case and are skipped.
        /// </summary>
        public static void DeserializeFields_Static(RuneConfig message, ProtoReader reader)
        {
            var runePageParsed = false;
            var runeListParsed = false;
            var unlockLevelParsed = false;
            foreach (var fieldReader in reader)
            {
                switch(fieldReader.Tag)
                {
                    case 1:
                        {
                            // ToBytesRef points into the outer buffer, so the nested page is
                            // decoded directly from that slice.
                            var bytesRef = fieldReader.ToBytesRef();
                            message.RunePage = RunePageConfig_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                            runePageParsed = true;
                            break;
                        }
                    case 2:
                        {
                            var bytesRef = fieldReader.ToBytesRef();
                            message.RuneList = RuneTemplateList_Serializer.Deserialize_Static(bytesRef.Buffer, bytesRef.Start, bytesRef.Length);
                            runeListParsed = true;
                            break;
                        }
                    case 3:
                        {
                            // Varint here matches the encoding Serialize_Static uses for tag 3.
                            message.UnlockLevel = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                            unlockLevelParsed = true;
                            break;
                        }
                }
            }

            // The checks run in tag order, so when several fields are missing the exception names
            // the lowest tag.
            if (!runePageParsed)
            {
                throw new ProtoMissingRequiredFieldException(typeof(RuneConfig), 1, "RunePage");
            }

            if (!runeListParsed)
            {
                throw new ProtoMissingRequiredFieldException(typeof(RuneConfig), 2, "RuneList");
            }

            if (!unlockLevelParsed)
            {
                throw new ProtoMissingRequiredFieldException(typeof(RuneConfig), 3, "UnlockLevel");
            }
        }

        /// <summary>
        /// Empty or null input cannot contain RunePage, so it throws for tag 1. For example, a
        /// 10-byte buffer with start 10 fails on start. With start 2 and length 9, the end is 11,
        /// which fails on length.
        /// </summary>
        public static RuneConfig Deserialize_Static(byte[] buffer, int start, int length)
        {
            if ((buffer == null || buffer.Length == 0) || (length == 0))
            {
                throw new ProtoMissingRequiredFieldException(typeof(RuneConfig), 1, "RunePage");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var message = new RuneConfig();

            var reader = new ProtoReader(buffer, start, length);

            RuneConfig_Serializer.DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return RuneConfig_Serializer.Deserialize_Static(buffer, start, length);
        }

        public RuneConfig Deserialize(byte[] buffer, int start, int length)
        {
            return RuneConfig_Serializer.Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null becomes (null, 0, 0) and reaches the empty-input exception.
        /// </summary>
        public RuneConfig Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return RuneConfig_Serializer.Deserialize_Static(null, 0, 0);
            }

            return RuneConfig_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return RuneConfig_Serializer.Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return RuneConfig_Serializer.Deserialize_Static(null, 0, 0);
            }

            return RuneConfig_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
        }
        
        /// <summary>
        /// Shared instance with no instance fields. MetaId returns the fixed Guid below.
        /// </summary>
        public static readonly RuneConfig_Serializer Instance = new RuneConfig_Serializer();
        public static readonly Guid MetaId_Static = Guid.Parse("a1f3fa20-ca14-39c6-920b-7e2d7a86c449");
        public static readonly byte[] MetaData_Static = null;
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    }
}
