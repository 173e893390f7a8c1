/*
 * Converts five battle AI template message types to and from tagged wire fields, with one
 * serializer class for each type. Each Serialize_Static fills a fresh ProtoWriter with scalar
 * fields by tag. It nests a child message by serializing the child to bytes first and writing
 * those bytes under the parent's tag, so TimeStepScore.Step feeds TimeStepScore and
 * DistanceStepScore feeds EnemyScore. Each Deserialize_Static checks the buffer range, creates a
 * new message and passes a ProtoReader to DeserializeFields_Static, which routes fields by tag and
 * throws for any required field it never saw. The typed, object-typed and interface members all
 * forward to these static pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FastBuff;
using ProtoSharp;
using Brivabex.Protocol.Battle.AI;

namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// Handles TimeStepScore.Step, which carries two required fields: Time under tag 1 and Score
    /// under tag 2. The class holds no instance state.
    /// </summary>
    public class SimpleAgentTemplate_TimeStepScore_Step_Serializer : IProtoSerializer<SimpleAgentTemplate.TimeStepScore.Step>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {

        /*
         * static methods
         */
        
        public static byte[] Serialize_Static(SimpleAgentTemplate.TimeStepScore.Step message)
        {
            // Rejects null before any writer is made. The object-typed overloads also end up here
            // when handed null, because casting null to the message type succeeds and yields null.
            if (message == null) throw new ArgumentNullException("message");
            
            ProtoWriter writer = new ProtoWriter();
            
            // Both fields are written on every call, so any output from here carries the two tags
            // the reader requires.
            writer.WriteUInt32(1, message.Time, ProtoFieldEncoding.Variant);
            // Score is signed, so ZigZag encoding is used: -1 becomes 1, 1 becomes 2 and -3
            // becomes 5. This keeps small negative scores as short as small positive ones.
            writer.WriteInt32(2, message.Score, ProtoFieldEncoding.ZigZag);
            
            // The array holds only this message's own fields; a parent embeds it whole through
            // WriteBytes under one of its tags.
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            // An argument of another type makes this cast throw InvalidCastException before any
            // bytes are written.
            return Serialize_Static((SimpleAgentTemplate.TimeStepScore.Step)message);
        }

        /*
         * serialization members
         */

        public byte[] Serialize(SimpleAgentTemplate.TimeStepScore.Step message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((SimpleAgentTemplate.TimeStepScore.Step)message);
        }

        /*
         * static fields and properties
         */
        public static readonly Guid MetaId_Static = new Guid("7fb0bf12-0fa2-3064-b8af-54806da0d36a");
        /// <summary>
        /// Returns the same fixed Guid for every instance, as the IProtoMetaProvider identity of
        /// this serializer.
        /// </summary>
        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// Null here: this serializer supplies no metadata bytes, and the next field supplies no
        /// referenced providers either.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Fills a message the caller already made rather than creating one. Tags other than 1 and
        /// 2 match no case and are skipped, and a repeated tag overwrites, so the last Time or
        /// Score read wins. When a required tag never appears it throws after the loop, leaving the
        /// message partly filled.
        /// </summary>
        public static void DeserializeFields_Static(SimpleAgentTemplate.TimeStepScore.Step message, ProtoReader reader)
        {
            // Presence is tracked by these flags rather than by the values, since 0 is a valid
            // Time and a valid Score.
            bool received_Time = false;
            bool received_Score = false;
            
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.Time = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        received_Time = true;
                        break;
                    case 2:
                        message.Score = fieldReader.ToInt32(ProtoFieldEncoding.ZigZag);
                        received_Score = true;
                        break;
                }
            }

            // Time is checked before Score, so a buffer lacking both reports Time.
            if (!received_Time) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.TimeStepScore.Step), 1, "Time");
            if (!received_Score) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.TimeStepScore.Step), 2, "Score");
        }

        /*
         * Deserialize static members
         */

        public static SimpleAgentTemplate.TimeStepScore.Step Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An empty input cannot hold the required Time field. A null buffer, a zero-length
            // buffer or a zero length therefore fail with the same missing-field exception a parse
            // would raise, not an argument exception.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.TimeStepScore.Step), 1, "Time");
            // Once length is nonzero, start must point inside the buffer: for a 10-byte buffer,
            // start 10 fails here.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // The slice must also end within the buffer: start 4 with length 7 would reach byte 11
            // of 10 and fails.
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            
            SimpleAgentTemplate.TimeStepScore.Step message = new SimpleAgentTemplate.TimeStepScore.Step();
            var reader = new ProtoReader(buffer, start, length);
            // A missing required field thrown here propagates, so the half-built message never
            // reaches the caller.
            DeserializeFields_Static(message, reader);
            
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /*
         * Deserialization members
         */

        public SimpleAgentTemplate.TimeStepScore.Step Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public SimpleAgentTemplate.TimeStepScore.Step Deserialize(byte[] buffer)
        {
            
            // Null is passed on as (null, 0, 0) so it fails with the missing-field exception like
            // an empty buffer, rather than reaching buffer.Length.
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
            
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
            
        }

        /// <summary>
        /// The class has no instance fields, so this one shared object can serve every caller.
        /// </summary>
        public static readonly SimpleAgentTemplate_TimeStepScore_Step_Serializer Instance = new SimpleAgentTemplate_TimeStepScore_Step_Serializer();
    }
}

namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// Handles AdaptiveSimpleAgentTemplate, whose wire form joins three parts. The fields handled
    /// by AIAgentTemplate_Serializer are nested under tag 127. A repeated Condition list goes under
    /// tag 1, and the required FallbackAgentTemplateId string goes under tag 2.
    /// </summary>
    public class AdaptiveSimpleAgentTemplate_Serializer : IProtoSerializer<AdaptiveSimpleAgentTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {

        /*
         * static methods
         */
        
        public static byte[] Serialize_Static(AdaptiveSimpleAgentTemplate message)
        {
            if (message == null) throw new ArgumentNullException("message");
            
            ProtoWriter writer = new ProtoWriter();
            
            // Passes the whole message to AIAgentTemplate_Serializer and writes its output as one
            // bytes field under tag 127. Reading puts that field back into the same object, so two
            // serializers fill one message.
            writer.WriteBytes(127, AIAgentTemplate_Serializer.Serialize_Static(message));
            
            // A null Conditions list writes no tag 1 fields and reads back as an empty array, not
            // null.
            if (message.Conditions != null)
            {
                foreach (AdaptiveSimpleAgentTemplate.Condition item in message.Conditions)
                {
                    // A null entry cannot be encoded as a nested message, so it aborts the whole
                    // call instead of being dropped.
                    if (item == null) throw new ProtoNullValueException();
                    // Each condition becomes its own tag 1 field in list order, and the reader
                    // appends them in the order found, so order survives a round trip.
                    writer.WriteBytes(1, AdaptiveSimpleAgentTemplate_Condition_Serializer.Serialize_Static(item));
                }
            }
            // This check runs after earlier fields are already written; throwing abandons that
            // writer, so no partial bytes are returned. An empty string passes and is written.
            if (message.FallbackAgentTemplateId == null) throw new ProtoMissingRequiredFieldException(typeof(AdaptiveSimpleAgentTemplate), 2, "FallbackAgentTemplateId");
            writer.WriteString(2, message.FallbackAgentTemplateId, ProtoFieldEncoding.LengthDelimited);
            
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((AdaptiveSimpleAgentTemplate)message);
        }

        /*
         * serialization members
         */

        public byte[] Serialize(AdaptiveSimpleAgentTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((AdaptiveSimpleAgentTemplate)message);
        }

        /*
         * static fields and properties
         */
        public static readonly Guid MetaId_Static = new Guid("1a5a32ec-47dc-32a0-9b92-6382d91be952");
        public Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Collects tag 1 conditions in a list and applies tag 127 to the same message as it goes,
        /// since fields may arrive in any order. Conditions is assigned even when the fallback id
        /// then proves missing, so a caller that passed its own message sees it partly filled.
        /// </summary>
        public static void DeserializeFields_Static(AdaptiveSimpleAgentTemplate message, ProtoReader reader)
        {
            ICollection<AdaptiveSimpleAgentTemplate.Condition> list_Conditions = new List<AdaptiveSimpleAgentTemplate.Condition>();
            bool received_FallbackAgentTemplateId = false;
            
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        {
                            // The reference gives the nested payload's place as Buffer, Start and
                            // Length, which go straight to the Condition serializer.
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                            // A zero-length condition payload is not skipped here; it reaches the
                            // Condition serializer as an empty slice, and that serializer decides
                            // the outcome.
                            list_Conditions.Add(AdaptiveSimpleAgentTemplate_Condition_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        }
                        break;
                    case 2:
                        message.FallbackAgentTemplateId = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                        received_FallbackAgentTemplateId = true;
                        break;
                    case 127:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                            // An empty tag 127 payload is skipped, leaving the fields handled by
                            // AIAgentTemplate_Serializer as the constructor set them. Only a
                            // non-empty payload gets a reader of its own.
                            if (bufferRef.Length > 0)
                            {
                                ProtoReader reader_127 = new ProtoReader(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                                // Calls DeserializeFields_Static rather than Deserialize_Static,
                                // so the base fields land in this message instead of a new object.
                                AIAgentTemplate_Serializer.DeserializeFields_Static(message, reader_127);
                            }
                        }
                        break;
                }
            }

            // Runs after the loop so every tag 1 field is included wherever it sat among the
            // others; with none, the result is an empty array.
            message.Conditions = list_Conditions.ToArray();
            if (!received_FallbackAgentTemplateId) throw new ProtoMissingRequiredFieldException(typeof(AdaptiveSimpleAgentTemplate), 2, "FallbackAgentTemplateId");
        }

        /*
         * Deserialize static members
         */

        public static AdaptiveSimpleAgentTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An empty input has no FallbackAgentTemplateId, so the exception names that field,
            // the only one checked for presence here.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(AdaptiveSimpleAgentTemplate), 2, "FallbackAgentTemplateId");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            
            AdaptiveSimpleAgentTemplate message = new AdaptiveSimpleAgentTemplate();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /*
         * Deserialization members
         */

        public AdaptiveSimpleAgentTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public AdaptiveSimpleAgentTemplate Deserialize(byte[] buffer)
        {
            
            // Null is routed as (null, 0, 0) and so fails as a missing FallbackAgentTemplateId.
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
            
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
            
        }

        /// <summary>
        /// Holds no instance state, so one shared object serves all callers.
        /// </summary>
        public static readonly AdaptiveSimpleAgentTemplate_Serializer Instance = new AdaptiveSimpleAgentTemplate_Serializer();
    }
}

namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// Handles DistanceStepScore: a required BaseScore under tag 1, a repeated list of Step entries
    /// under tag 2, and a required LinearInterpolation flag under tag 3. Each Step entry is encoded
    /// by SimpleAgentTemplate_DistanceStepScore_Step_Serializer.
    /// </summary>
    public class SimpleAgentTemplate_DistanceStepScore_Serializer : IProtoSerializer<SimpleAgentTemplate.DistanceStepScore>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {

        /*
         * static methods
         */
        
        public static byte[] Serialize_Static(SimpleAgentTemplate.DistanceStepScore message)
        {
            if (message == null) throw new ArgumentNullException("message");
            
            ProtoWriter writer = new ProtoWriter();
            
            // BaseScore and LinearInterpolation are written on every call, so output from here
            // always passes the reader's required checks.
            writer.WriteUInt32(1, message.BaseScore, ProtoFieldEncoding.Variant);
            
            // Null Steps writes nothing under tag 2 and reads back as an empty array. Two steps
            // give two separate tag 2 fields.
            if (message.Steps != null)
            {
                foreach (SimpleAgentTemplate.DistanceStepScore.Step item in message.Steps)
                {
                    if (item == null) throw new ProtoNullValueException();
                    writer.WriteBytes(2, SimpleAgentTemplate_DistanceStepScore_Step_Serializer.Serialize_Static(item));
                }
            }
            // Written even when false, because the reader requires tag 3 to be present.
            writer.WriteBool(3, message.LinearInterpolation);
            
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((SimpleAgentTemplate.DistanceStepScore)message);
        }

        /*
         * serialization members
         */

        public byte[] Serialize(SimpleAgentTemplate.DistanceStepScore message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((SimpleAgentTemplate.DistanceStepScore)message);
        }

        /*
         * static fields and properties
         */
        public static readonly Guid MetaId_Static = new Guid("06f34e01-131e-37a3-87f7-617199f3d67f");
        /// <summary>
        /// Returns this type's own fixed Guid; the metadata and provider members below return null.
        /// </summary>
        public Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Ignores unknown tags and lets a repeated scalar tag overwrite, while repeated tag 2
        /// fields accumulate. A missing BaseScore throws before Steps is assigned, so a caller's
        /// message keeps its former Steps. A missing LinearInterpolation throws after Steps is set.
        /// </summary>
        public static void DeserializeFields_Static(SimpleAgentTemplate.DistanceStepScore message, ProtoReader reader)
        {
            bool received_BaseScore = false;
            ICollection<SimpleAgentTemplate.DistanceStepScore.Step> list_Steps = new List<SimpleAgentTemplate.DistanceStepScore.Step>();
            bool received_LinearInterpolation = false;
            
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.BaseScore = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        received_BaseScore = true;
                        break;
                    case 2:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                            // A zero-length step payload is not skipped; it goes to the step
                            // serializer as an empty slice.
                            list_Steps.Add(SimpleAgentTemplate_DistanceStepScore_Step_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        }
                        break;
                    case 3:
                        message.LinearInterpolation = fieldReader.ToBool();
                        received_LinearInterpolation = true;
                        break;
                }
            }

            if (!received_BaseScore) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.DistanceStepScore), 1, "BaseScore");
            message.Steps = list_Steps.ToArray();
            if (!received_LinearInterpolation) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.DistanceStepScore), 3, "LinearInterpolation");
        }

        /*
         * Deserialize static members
         */

        public static SimpleAgentTemplate.DistanceStepScore Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An empty input reports BaseScore, the first required field checked after a parse.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.DistanceStepScore), 1, "BaseScore");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            
            SimpleAgentTemplate.DistanceStepScore message = new SimpleAgentTemplate.DistanceStepScore();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /*
         * Deserialization members
         */

        public SimpleAgentTemplate.DistanceStepScore Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public SimpleAgentTemplate.DistanceStepScore Deserialize(byte[] buffer)
        {
            
            // Null takes the same (null, 0, 0) route and fails as a missing BaseScore.
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
            
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
            
        }

        /// <summary>
        /// One shared object suffices, since the class keeps no state between calls.
        /// </summary>
        public static readonly SimpleAgentTemplate_DistanceStepScore_Serializer Instance = new SimpleAgentTemplate_DistanceStepScore_Serializer();
    }
}

namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// Same layout as DistanceStepScore, but its tag 2 entries are TimeStepScore.Step messages
    /// handled by the Step serializer at the top of this file.
    /// </summary>
    public class SimpleAgentTemplate_TimeStepScore_Serializer : IProtoSerializer<SimpleAgentTemplate.TimeStepScore>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {

        /*
         * static methods
         */
        
        public static byte[] Serialize_Static(SimpleAgentTemplate.TimeStepScore message)
        {
            if (message == null) throw new ArgumentNullException("message");
            
            ProtoWriter writer = new ProtoWriter();
            
            writer.WriteUInt32(1, message.BaseScore, ProtoFieldEncoding.Variant);
            
            if (message.Steps != null)
            {
                foreach (SimpleAgentTemplate.TimeStepScore.Step item in message.Steps)
                {
                    if (item == null) throw new ProtoNullValueException();
                    // Each step is encoded separately, and that serializer always writes both Time
                    // and Score, so every step written here can be read back.
                    writer.WriteBytes(2, SimpleAgentTemplate_TimeStepScore_Step_Serializer.Serialize_Static(item));
                }
            }
            writer.WriteBool(3, message.LinearInterpolation);
            
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((SimpleAgentTemplate.TimeStepScore)message);
        }

        /*
         * serialization members
         */

        public byte[] Serialize(SimpleAgentTemplate.TimeStepScore message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((SimpleAgentTemplate.TimeStepScore)message);
        }

        /*
         * static fields and properties
         */
        public static readonly Guid MetaId_Static = new Guid("eb5743bb-2008-30c3-920e-33223a755565");
        public Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static void DeserializeFields_Static(SimpleAgentTemplate.TimeStepScore message, ProtoReader reader)
        {
            bool received_BaseScore = false;
            ICollection<SimpleAgentTemplate.TimeStepScore.Step> list_Steps = new List<SimpleAgentTemplate.TimeStepScore.Step>();
            bool received_LinearInterpolation = false;
            
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.BaseScore = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        received_BaseScore = true;
                        break;
                    case 2:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                            // A step payload lacking Time or Score makes the nested
                            // Deserialize_Static throw, which aborts the whole TimeStepScore. An
                            // empty payload fails there as a missing Time.
                            list_Steps.Add(SimpleAgentTemplate_TimeStepScore_Step_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        }
                        break;
                    case 3:
                        message.LinearInterpolation = fieldReader.ToBool();
                        received_LinearInterpolation = true;
                        break;
                }
            }

            // BaseScore is checked first and LinearInterpolation last, so input missing both
            // reports BaseScore.
            if (!received_BaseScore) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.TimeStepScore), 1, "BaseScore");
            message.Steps = list_Steps.ToArray();
            if (!received_LinearInterpolation) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.TimeStepScore), 3, "LinearInterpolation");
        }

        /*
         * Deserialize static members
         */

        public static SimpleAgentTemplate.TimeStepScore Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null, empty or zero-length input fails as a missing BaseScore, matching the first
            // check after the loop.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.TimeStepScore), 1, "BaseScore");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            
            SimpleAgentTemplate.TimeStepScore message = new SimpleAgentTemplate.TimeStepScore();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /*
         * Deserialization members
         */

        public SimpleAgentTemplate.TimeStepScore Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public SimpleAgentTemplate.TimeStepScore Deserialize(byte[] buffer)
        {
            
            // Null is routed as (null, 0, 0), giving the missing-field exception rather than a
            // null dereference.
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
            
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
            
        }

        /// <summary>
        /// Stateless, so this single instance can be reused freely.
        /// </summary>
        public static readonly SimpleAgentTemplate_TimeStepScore_Serializer Instance = new SimpleAgentTemplate_TimeStepScore_Serializer();
    }
}

namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// Handles EnemyScore: a required BaseScore under tag 1 and a required MainTargetScore under
    /// tag 4. It also carries two optional DistanceStepScore children, NatualEnemy under tag 2 and
    /// CheeseTransporter under tag 3, which share one serializer.
    /// </summary>
    public class SimpleAgentTemplate_EnemyScore_Serializer : IProtoSerializer<SimpleAgentTemplate.EnemyScore>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {

        /*
         * static methods
         */
        
        public static byte[] Serialize_Static(SimpleAgentTemplate.EnemyScore message)
        {
            if (message == null) throw new ArgumentNullException("message");
            
            ProtoWriter writer = new ProtoWriter();
            
            writer.WriteUInt32(1, message.BaseScore, ProtoFieldEncoding.Variant);
            // An optional child is written only when set. Leaving it null omits the tag, and the
            // reader then leaves the property as the constructor made it.
            if (message.NatualEnemy != null)
            {
                writer.WriteBytes(2, SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message.NatualEnemy));
            }
            if (message.CheeseTransporter != null)
            {
                writer.WriteBytes(3, SimpleAgentTemplate_DistanceStepScore_Serializer.Serialize_Static(message.CheeseTransporter));
            }
            // Signed and ZigZag-encoded like Step.Score, so a value of -2 travels as 3.
            writer.WriteInt32(4, message.MainTargetScore, ProtoFieldEncoding.ZigZag);
            
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((SimpleAgentTemplate.EnemyScore)message);
        }

        /*
         * serialization members
         */

        public byte[] Serialize(SimpleAgentTemplate.EnemyScore message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((SimpleAgentTemplate.EnemyScore)message);
        }

        /*
         * static fields and properties
         */
        public static readonly Guid MetaId_Static = new Guid("be7588b0-692c-3486-a341-c685d2dc9486");
        /// <summary>
        /// Returns this type's fixed Guid; the two members below return null.
        /// </summary>
        public Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Only BaseScore and MainTargetScore have presence flags, because the two children are
        /// optional. A repeated tag 2 or 3 replaces the earlier child rather than merging into it.
        /// </summary>
        public static void DeserializeFields_Static(SimpleAgentTemplate.EnemyScore message, ProtoReader reader)
        {
            bool received_BaseScore = false;
            bool received_MainTargetScore = false;
            
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.BaseScore = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        received_BaseScore = true;
                        break;
                    case 2:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                            // A present but zero-length tag 2 is not treated as absent: the nested
                            // Deserialize_Static sees length 0 and throws a missing BaseScore for
                            // DistanceStepScore.
                            message.NatualEnemy = SimpleAgentTemplate_DistanceStepScore_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                        }
                        break;
                    case 3:
                        {
                            ProtoBufferRef bufferRef = fieldReader.ToBytesRef();
                            // Parsed the same way as NatualEnemy, into a separate new
                            // DistanceStepScore object, so the two children never share an
                            // instance.
                            message.CheeseTransporter = SimpleAgentTemplate_DistanceStepScore_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                        }
                        break;
                    case 4:
                        message.MainTargetScore = fieldReader.ToInt32(ProtoFieldEncoding.ZigZag);
                        received_MainTargetScore = true;
                        break;
                }
            }

            // BaseScore is checked before MainTargetScore, so input missing both reports
            // BaseScore.
            if (!received_BaseScore) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EnemyScore), 1, "BaseScore");
            if (!received_MainTargetScore) throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EnemyScore), 4, "MainTargetScore");
        }

        /*
         * Deserialize static members
         */

        public static SimpleAgentTemplate.EnemyScore Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input reports BaseScore, the first of the two required fields.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.EnemyScore), 1, "BaseScore");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            
            SimpleAgentTemplate.EnemyScore message = new SimpleAgentTemplate.EnemyScore();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /*
         * Deserialization members
         */

        public SimpleAgentTemplate.EnemyScore Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public SimpleAgentTemplate.EnemyScore Deserialize(byte[] buffer)
        {
            
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
            
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            
            // Null goes through Deserialize_Static as (null, 0, 0) and fails as a missing
            // BaseScore.
            if (buffer == null) return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
            
        }

        /// <summary>
        /// The class holds no instance fields, so callers can share this one object.
        /// </summary>
        public static readonly SimpleAgentTemplate_EnemyScore_Serializer Instance = new SimpleAgentTemplate_EnemyScore_Serializer();
    }
}
