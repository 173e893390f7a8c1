/*
 * Converts AdaptiveSimpleAgentTemplate.Condition messages to and from a tagged binary form using
 * ProtoSharp's writer and reader. All Serialize overloads end in Serialize_Static, and all
 * Deserialize overloads end in Deserialize_Static. The field layout therefore lives only in
 * Serialize_Static and DeserializeFields_Static, which must agree on tags 1 to 3 and their
 * encodings. Deserialize_Static checks the buffer range, creates a fresh message and lets
 * DeserializeFields_Static fill it tag by tag, then rejects it if any field never arrived. The
 * static fields are read-only and hold no per-call state.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle.AI
{
    ///<summary>
    ///Brivabex.Protocol.Battle.AI.AdaptiveSimpleAgentTemplate.Condition Proto Serializer
    ///</summary>
    public class AdaptiveSimpleAgentTemplate_Condition_Serializer: IProtoSerializer<AdaptiveSimpleAgentTemplate.Condition>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly AdaptiveSimpleAgentTemplate_Condition_Serializer Instance = new AdaptiveSimpleAgentTemplate_Condition_Serializer();
        /// <summary>
        /// Fixed identifier reported by MetaId; every instance returns this same value.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("b7d6f593-b346-32ae-8f42-f53521fddecb");
        /// <summary>
        /// Null, so MetaData, and ReferenceMetaProviders below, return null rather than empty
        /// arrays; IProtoMetaProvider consumers must accept null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        
        ///<Summary>
        ///MetaId<Summary>
        public System.Guid MetaId
        {
            get { return MetaId_Static; }
        }
        
        ///<Summary>
        ///MetaData<Summary>
        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        ///<Summary>
        ///ReferenceMetaProviders<Summary>
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组
        ///</summary>
        public static byte[] Serialize_Static(AdaptiveSimpleAgentTemplate.Condition message)
        {
            // A null message is rejected before a writer exists, so nothing partial is produced.
            if (message == null)
            {
                throw new System.ArgumentNullException("message");
            }
            
            var writer = new ProtoSharp.ProtoWriter();
            
            //string AgentTemplateId: 要求SystemLibrary中该Id对应的AgentTemplate是Simple的
            if (message.AgentTemplateId == null)
            {
                // AgentTemplateId is the only field that can be absent on the write side; the two
                // int fields are value types and are written unconditionally.
                throw new ProtoMissingRequiredFieldException(typeof(AdaptiveSimpleAgentTemplate.Condition), 1, "AgentTemplateId");
            }
            // Fields go out as tags 1, 2 and 3, but the reader dispatches on each field's tag, so
            // the order on the wire is not relied upon.
            writer.WriteString(1,message.AgentTemplateId,ProtoFieldEncoding.Packed);
            
            //int MinDeltaScore
            writer.WriteInt32(2,message.MinDeltaScore,ProtoFieldEncoding.ZigZag);
            
            //int MaxDeltaScore
            writer.WriteInt32(3,message.MaxDeltaScore,ProtoFieldEncoding.ZigZag);
            
            return writer.ToBytesBuffer();
        }

        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组 (泛型转换的强制类型)
        ///</summary>
        public static byte[] SerializeObject_Static(object message)
        {
            // An object that is not a Condition fails the cast with InvalidCastException, while
            // null passes the cast and reaches the ArgumentNullException in Serialize_Static.
            return Serialize_Static((AdaptiveSimpleAgentTemplate.Condition)message);
        }
        
        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组 (Serializer接口实现)
        ///</summary>
        public byte[] Serialize(AdaptiveSimpleAgentTemplate.Condition message)
        {
            return Serialize_Static(message);
        }

        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组 (Serializer接口实现 - 泛型转换的强制类型)
        ///</summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((AdaptiveSimpleAgentTemplate.Condition)message);
        }

        ///<summary>
        ///从二进制读者中读取字段
        ///</summary>
        public static void DeserializeFields_Static(AdaptiveSimpleAgentTemplate.Condition message, ProtoSharp.ProtoReader reader)
        {
            // The flags record whether each tag was seen, because on the message an unset int and
            // a transmitted 0 look the same.
            bool has1 = false;
            bool has2 = false;
            bool has3 = false;
            //AgentTemplateId
            //MinDeltaScore
            //MaxDeltaScore
            foreach (var filedReader in reader)
            {
                // Tags other than 1, 2 and 3 match no case and leave the message untouched. A
                // repeated tag overwrites, so tag 2 arriving with -5 and then 7 leaves
                // MinDeltaScore at 7.
                switch (filedReader.Tag)
                {
                    //string AgentTemplateId: 要求SystemLibrary中该Id对应的AgentTemplate是Simple的
                    case 1:
                        message.AgentTemplateId = filedReader.ToString(ProtoFieldEncoding.Packed);
                        has1 = true;
                        break;
                        
                    //int MinDeltaScore
                    case 2:
                        // ZigZag decoding undoes the writer's encoding, turning a stored 1 back
                        // into -1 and a stored 2 into 1, so both sides must name the same
                        // encoding.
                        message.MinDeltaScore = filedReader.ToInt32(ProtoFieldEncoding.ZigZag);
                        has2 = true;
                        break;
                        
                    //int MaxDeltaScore
                    case 3:
                        message.MaxDeltaScore = filedReader.ToInt32(ProtoFieldEncoding.ZigZag);
                        has3 = true;
                        break;
                        
                }
            }
            // These checks run after all input is read and in tag order, so input lacking tags 1
            // and 3 reports AgentTemplateId. Values assigned before the throw remain on a
            // caller-supplied message.
            if (has1 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(AdaptiveSimpleAgentTemplate.Condition), 1, "AgentTemplateId");
            }
            if (has2 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(AdaptiveSimpleAgentTemplate.Condition), 2, "MinDeltaScore");
            }
            if (has3 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(AdaptiveSimpleAgentTemplate.Condition), 3, "MaxDeltaScore");
            }
        }

        ///<summary>
        ///Serializer调用这个方法把来自网络流或者文件流的字节数组反序列化为对象
        ///</summary>
        public static AdaptiveSimpleAgentTemplate.Condition Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty buffer, or a zero length, is reported as a missing AgentTemplateId
            // rather than as an argument error, since no bytes are there to hold the required tag
            // 1.
            if(buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(AdaptiveSimpleAgentTemplate.Condition), 1, "AgentTemplateId");
            }
            // With a 10-byte buffer, start 10 fails here; start 8 with length 3 passes here but
            // fails the next check because 8 + 3 = 11 exceeds 10.
            if(start < 0 || start >= buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("start");
            }
            if(length < 0 || start + length > buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }

            var message = new AdaptiveSimpleAgentTemplate.Condition();
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        ///<summary>
        ///Serializer调用这个方法把来自网络流或者文件流的字节数组反序列化为对象
        ///</summary>
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        ///<summary>
        ///Serializer调用这个方法把来自网络流或者文件流的字节数组反序列化为对象 (Serializer接口实现)
        ///</summary>
        public AdaptiveSimpleAgentTemplate.Condition Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        ///<summary>
        ///Serializer调用这个方法把来自网络流或者文件流的字节数组反序列化为对象 (Serializer接口实现)
        ///</summary>
        public AdaptiveSimpleAgentTemplate.Condition Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                // Routing null through (null, 0, 0) yields the same missing-field exception as an
                // empty array, instead of a NullReferenceException on buffer.Length.
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }

        ///<summary>
        ///Serializer调用这个方法把来自网络流或者文件流的字节数组反序列化为对象 (Serializer接口实现 - 泛型转换的强制类型)
        ///</summary>
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        ///<summary>
        ///Serializer调用这个方法把来自网络流或者文件流的字节数组反序列化为对象 (Serializer接口实现 - 泛型转换的强制类型)
        ///</summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                // Same null routing as the typed single-argument overload; only the declared
                // return type differs.
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
