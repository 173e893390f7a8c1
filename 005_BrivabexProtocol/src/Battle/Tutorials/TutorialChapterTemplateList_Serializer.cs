/*
 * Turns a TutorialChapterTemplateList into protocol-buffer bytes and back as three repeated
 * length-delimited fields: CatChapters on tag 1, MouseChapters on tag 2 and Sym3v3Chapters on tag
 * 3. TutorialChapterTemplate_Serializer encodes and decodes each chapter, so its rules on required
 * fields apply to every element. The static methods do the work. The instance members, the
 * object-typed overloads and the shared Instance only forward to them, so the type can be used
 * through the ProtoSharp interfaces.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
namespace Brivabex.Protocol.Battle.Tutorials
{
    public class TutorialChapterTemplateList_Serializer : ProtoSharp.IProtoSerializer<TutorialChapterTemplateList>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; the type keeps no per-call state, and all data comes in through the
        /// arguments.
        /// </summary>
        public static readonly TutorialChapterTemplateList_Serializer Instance = new TutorialChapterTemplateList_Serializer();

        /// <summary>
        /// Constant identifier returned by MetaId for this message type.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("4ce9da5b-b6f7-3aad-ac60-cc520f1bc2d2");
        public System.Guid MetaId
        { get { return MetaId_Static; } }

        /// <summary>
        /// No metadata bytes or referenced providers are supplied, so both properties return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData
        { get { return MetaData_Static; } }

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        { get { return ReferenceMetaProviders_Static; } }

        #region Serialize

        public static byte[] Serialize_Static(TutorialChapterTemplateList message)
        {
            // A null message is rejected outright, while null lists below are simply skipped.
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            var writer = new ProtoSharp.ProtoWriter();
            if (message.CatChapters != null)
            {
                foreach (var item in message.CatChapters)
                {
                    // A null element cannot be encoded and aborts the whole serialization.
                    if (item == null)
                    {
                        throw new ProtoSharp.ProtoNullValueException();
                    }
                    // Each chapter becomes its own tag-1 entry holding that chapter's encoded
                    // bytes, so three cat chapters write tag 1 three times.
                    writer.WriteBytes(1, Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate_Serializer.Serialize_Static(item));
                }
            }
            if (message.MouseChapters != null)
            {
                foreach (var item in message.MouseChapters)
                {
                    if (item == null)
                    {
                        throw new ProtoSharp.ProtoNullValueException();
                    }
                    writer.WriteBytes(2, Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate_Serializer.Serialize_Static(item));
                }
            }
            if (message.Sym3v3Chapters != null)
            {
                foreach (var item in message.Sym3v3Chapters)
                {
                    if (item == null)
                    {
                        throw new ProtoSharp.ProtoNullValueException();
                    }
                    writer.WriteBytes(3, Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate_Serializer.Serialize_Static(item));
                }
            }
            // Lists are written in tag order 1, 2, 3, and an empty or null list writes nothing.
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            // Passing anything other than a TutorialChapterTemplateList throws
            // InvalidCastException.
            return Serialize_Static((TutorialChapterTemplateList)message);
        }

        public byte[] Serialize(TutorialChapterTemplateList message)
        {
            return Serialize_Static(message);
        }

        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((TutorialChapterTemplateList)message);
        }

        #endregion

        #region Deserialize

        public static void DeserializeFields_Static(TutorialChapterTemplateList message, ProtoSharp.ProtoReader reader)
        {
            // Elements are collected in temporary lists and turned into arrays only after the
            // whole buffer is read, because entries for one list may arrive spread out and
            // interleaved with the others.
            ICollection<Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate> catChapters = new List<Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate>();
            ICollection<Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate> mouseChapters = new List<Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate>();
            ICollection<Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate> sym3v3Chapters = new List<Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate>();
            foreach (var fieldReader in reader)
            {
                // Tags other than 1, 2 and 3 match no case and are skipped.
                switch (fieldReader.Tag)
                {
                    case 1:
                    {
                        // The entry is handed to the chapter serializer as a slice of the same
                        // buffer, given by start and length, for it to decode.
                        var bufferRef = fieldReader.ToBytesRef();
                        catChapters.Add(Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        break;
                    }

                    case 2:
                    {
                        var bufferRef = fieldReader.ToBytesRef();
                        mouseChapters.Add(Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        break;
                    }

                    case 3:
                    {
                        var bufferRef = fieldReader.ToBytesRef();
                        sym3v3Chapters.Add(Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        break;
                    }

                }
            }
            // Arrays are always assigned, so a list absent from the bytes becomes an empty array,
            // not null.
            message.CatChapters = catChapters.ToArray();
            message.MouseChapters = mouseChapters.ToArray();
            message.Sym3v3Chapters = sym3v3Chapters.ToArray();
        }

        public static TutorialChapterTemplateList Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty buffer, or a zero length, is read as a message with no fields and
            // yields a fresh default instance without any range checks.
            if ((buffer == null || buffer.Length == 0) || length == 0)
            {
                return new Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplateList();
            }

            // Start must point inside the buffer and the slice must end within it: for a 10-byte
            // buffer, start 4 with length 7 ends at 11 and throws.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(start));
            }
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var message = new TutorialChapterTemplateList();
            // The reader covers only the given slice.
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public TutorialChapterTemplateList Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>Deserializes a protocol buffer from the specified byte array.</summary>
        public TutorialChapterTemplateList Deserialize(byte[] buffer)
        {
            // A null buffer goes through the empty-input path and returns a default instance.
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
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

        #endregion
    }

}
