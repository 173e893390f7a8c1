/*
 * Converts SimpleAgentTemplate.DistanceStepScore.Step, a pair of a float Distance and an int
 * Score, to and from ProtoSharp's tagged binary form. Serialize_Static writes tag 1 as a float and
 * tag 2 as a ZigZag int. DeserializeFields_Static reads them by tag into the message that
 * Deserialize_Static creates after checking the buffer range, then throws if either tag was
 * absent. The remaining members only cast or forward to these static methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle.AI
{
    ///<summary>
    ///Brivabex.Protocol.Battle.AI.SimpleAgentTemplate.DistanceStepScore.Step Proto Serializer
    ///</summary>
    public class SimpleAgentTemplate_DistanceStepScore_Step_Serializer: IProtoSerializer<SimpleAgentTemplate.DistanceStepScore.Step>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance with no state, for callers that need the interface rather than the
        /// static methods.
        /// </summary>
        public static readonly SimpleAgentTemplate_DistanceStepScore_Step_Serializer Instance = new SimpleAgentTemplate_DistanceStepScore_Step_Serializer();
        public static readonly System.Guid MetaId_Static = new System.Guid("d163f956-dddd-3b4a-bd88-f19573069d2e");
        /// <summary>
        /// Null metadata; MetaData and ReferenceMetaProviders pass these nulls straight through.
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
        public static byte[] Serialize_Static(SimpleAgentTemplate.DistanceStepScore.Step message)
        {
            // Null messages are refused; Distance and Score are value types, so no per-field null
            // checks follow.
            if (message == null)
            {
                throw new System.ArgumentNullException("message");
            }
            
            var writer = new ProtoSharp.ProtoWriter();
            
            //float Distance
            writer.WriteFloat(1,message.Distance);
            
            //int Score
            writer.WriteInt32(2,message.Score,ProtoFieldEncoding.ZigZag);
            
            return writer.ToBytesBuffer();
        }

        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组 (泛型转换的强制类型)
        ///</summary>
        public static byte[] SerializeObject_Static(object message)
        {
            // Wrong types fail the cast with InvalidCastException; null reaches the
            // ArgumentNullException in Serialize_Static.
            return Serialize_Static((SimpleAgentTemplate.DistanceStepScore.Step)message);
        }
        
        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组 (Serializer接口实现)
        ///</summary>
        public byte[] Serialize(SimpleAgentTemplate.DistanceStepScore.Step message)
        {
            return Serialize_Static(message);
        }

        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组 (Serializer接口实现 - 泛型转换的强制类型)
        ///</summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((SimpleAgentTemplate.DistanceStepScore.Step)message);
        }

        ///<summary>
        ///从二进制读者中读取字段
        ///</summary>
        public static void DeserializeFields_Static(SimpleAgentTemplate.DistanceStepScore.Step message, ProtoSharp.ProtoReader reader)
        {
            // has1 separates a received Distance of 0.0 from a Distance never sent, which the
            // float property alone cannot show.
            bool has1 = false;
            bool has2 = false;
            //Distance
            //Score
            foreach (var filedReader in reader)
            {
                // Unrecognized tags are passed over; a repeated tag 1 carrying 1.5 and then 4.0
                // leaves Distance at 4.0.
                switch (filedReader.Tag)
                {
                    //float Distance
                    case 1:
                        message.Distance = filedReader.ToFloat();
                        has1 = true;
                        break;
                        
                    //int Score
                    case 2:
                        message.Score = filedReader.ToInt32(ProtoFieldEncoding.ZigZag);
                        has2 = true;
                        break;
                        
                }
            }
            // Distance is checked before Score, so input missing both reports Distance.
            if (has1 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.DistanceStepScore.Step), 1, "Distance");
            }
            if (has2 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.DistanceStepScore.Step), 2, "Score");
            }
        }

        ///<summary>
        ///Serializer调用这个方法把来自网络流或者文件流的字节数组反序列化为对象
        ///</summary>
        public static SimpleAgentTemplate.DistanceStepScore.Step Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null, empty or zero-length input is reported as missing Distance, the first required
            // field.
            if(buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.DistanceStepScore.Step), 1, "Distance");
            }
            // For a 6-byte buffer, start 6 fails here, and start 4 with length 3 fails the next
            // check since 7 exceeds 6.
            if(start < 0 || start >= buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("start");
            }
            if(length < 0 || start + length > buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }

            // A fresh Step per call, filled in place by DeserializeFields_Static.
            var message = new SimpleAgentTemplate.DistanceStepScore.Step();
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
        public SimpleAgentTemplate.DistanceStepScore.Step Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        ///<summary>
        ///Serializer调用这个方法把来自网络流或者文件流的字节数组反序列化为对象 (Serializer接口实现)
        ///</summary>
        public SimpleAgentTemplate.DistanceStepScore.Step Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                // Null goes through as (null, 0, 0), giving the missing-Distance exception instead
                // of dereferencing buffer.Length.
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
                // Same null handling for the untyped interface member.
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
