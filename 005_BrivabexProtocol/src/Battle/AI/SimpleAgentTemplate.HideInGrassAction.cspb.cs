/*
 * Converts SimpleAgentTemplate.HideInGrassAction, which mixes unsigned scores, distances and a
 * flag, to and from ProtoSharp's tagged binary form. Serialize_Static writes tags 1 to 5 with a
 * writer call suited to each type. DeserializeFields_Static must use the matching reader call for
 * each tag: Varint for the two uint scores, float for the two distances and bool for the flag.
 * Deserialize_Static validates the buffer window, builds a new message and has it filled. All
 * other Serialize and Deserialize members forward to these static methods.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle.AI
{
    ///<summary>
    ///Brivabex.Protocol.Battle.AI.SimpleAgentTemplate.HideInGrassAction Proto Serializer
    ///</summary>
    public class SimpleAgentTemplate_HideInGrassAction_Serializer: IProtoSerializer<SimpleAgentTemplate.HideInGrassAction>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance with no state of its own, usable wherever the serializer interfaces are
        /// expected.
        /// </summary>
        public static readonly SimpleAgentTemplate_HideInGrassAction_Serializer Instance = new SimpleAgentTemplate_HideInGrassAction_Serializer();
        public static readonly System.Guid MetaId_Static = new System.Guid("aadbc8c7-65b9-3916-8e1c-a09a11ca7a2d");
        /// <summary>
        /// Both metadata arrays are null, and their properties report them as such.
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
        public static byte[] Serialize_Static(SimpleAgentTemplate.HideInGrassAction message)
        {
            // This is the only check before writing. Every field is a value type passed to the
            // writer as is, so no range limits on the scores or distances are enforced here.
            if (message == null)
            {
                throw new System.ArgumentNullException("message");
            }
            
            var writer = new ProtoSharp.ProtoWriter();
            
            //uint BaseScore
            writer.WriteUInt32(1,message.BaseScore,ProtoFieldEncoding.Varint);
            
            //float AbortHidingDistance: 猫距离藏身点多近就会取消藏身
            writer.WriteFloat(2,message.AbortHidingDistance);
            
            //uint StayHidingScore: 藏身中的停留分数
            writer.WriteUInt32(3,message.StayHidingScore,ProtoFieldEncoding.Varint);
            
            //bool HideInGrassIgnoreMouseCount: 忽略没见到过的老鼠数量限制，持续每帧都会判定是否要停留在草丛里
            writer.WriteBool(4,message.HideInGrassIgnoreMouseCount);
            
            //float HideInGrassFindCatRadius: 在隐藏半径里有猫会加Score
            writer.WriteFloat(5,message.HideInGrassFindCatRadius);
            
            return writer.ToBytesBuffer();
        }

        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组 (泛型转换的强制类型)
        ///</summary>
        public static byte[] SerializeObject_Static(object message)
        {
            // An object of another type makes the cast throw InvalidCastException; null falls
            // through to the ArgumentNullException.
            return Serialize_Static((SimpleAgentTemplate.HideInGrassAction)message);
        }
        
        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组 (Serializer接口实现)
        ///</summary>
        public byte[] Serialize(SimpleAgentTemplate.HideInGrassAction message)
        {
            return Serialize_Static(message);
        }

        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组 (Serializer接口实现 - 泛型转换的强制类型)
        ///</summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((SimpleAgentTemplate.HideInGrassAction)message);
        }

        ///<summary>
        ///从二进制读者中读取字段
        ///</summary>
        public static void DeserializeFields_Static(SimpleAgentTemplate.HideInGrassAction message, ProtoSharp.ProtoReader reader)
        {
            // One presence flag per tag, needed because false, 0 and 0.0 on the message are
            // indistinguishable from fields never received.
            bool has1 = false;
            bool has2 = false;
            bool has3 = false;
            bool has4 = false;
            bool has5 = false;
            //BaseScore
            //AbortHidingDistance
            //StayHidingScore
            //HideInGrassIgnoreMouseCount
            //HideInGrassFindCatRadius
            foreach (var filedReader in reader)
            {
                // Tags outside 1 to 5 are ignored. A second tag 3 overwrites the first, so
                // StayHidingScore values of 20 and then 50 leave 50.
                switch (filedReader.Tag)
                {
                    //uint BaseScore
                    case 1:
                        // Read back as unsigned Varint to match the writer; reading with ZigZag
                        // instead would turn a stored 2 into 1.
                        message.BaseScore = filedReader.ToUInt32(ProtoFieldEncoding.Varint);
                        has1 = true;
                        break;
                        
                    //float AbortHidingDistance: 猫距离藏身点多近就会取消藏身
                    case 2:
                        message.AbortHidingDistance = filedReader.ToFloat();
                        has2 = true;
                        break;
                        
                    //uint StayHidingScore: 藏身中的停留分数
                    case 3:
                        message.StayHidingScore = filedReader.ToUInt32(ProtoFieldEncoding.Varint);
                        has3 = true;
                        break;
                        
                    //bool HideInGrassIgnoreMouseCount: 忽略没见到过的老鼠数量限制，持续每帧都会判定是否要停留在草丛里
                    case 4:
                        // has4 records that the flag was transmitted, so a received false counts
                        // as present.
                        message.HideInGrassIgnoreMouseCount = filedReader.ToBool();
                        has4 = true;
                        break;
                        
                    //float HideInGrassFindCatRadius: 在隐藏半径里有猫会加Score
                    case 5:
                        message.HideInGrassFindCatRadius = filedReader.ToFloat();
                        has5 = true;
                        break;
                        
                }
            }
            // Checked after the loop in tag order, so input lacking tags 2 and 4 reports
            // AbortHidingDistance. Values set before the throw remain on a caller-supplied
            // message.
            if (has1 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.HideInGrassAction), 1, "BaseScore");
            }
            if (has2 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.HideInGrassAction), 2, "AbortHidingDistance");
            }
            if (has3 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.HideInGrassAction), 3, "StayHidingScore");
            }
            if (has4 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.HideInGrassAction), 4, "HideInGrassIgnoreMouseCount");
            }
            if (has5 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.HideInGrassAction), 5, "HideInGrassFindCatRadius");
            }
        }

        ///<summary>
        ///Serializer调用这个方法把来自网络流或者文件流的字节数组反序列化为对象
        ///</summary>
        public static SimpleAgentTemplate.HideInGrassAction Deserialize_Static(byte[] buffer, int start, int length)
        {
            if(buffer == null || buffer.Length == 0 || length == 0)
            {
                // Null, empty or zero-length input is reported as missing BaseScore, tag 1, rather
                // than as a bad argument.
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.HideInGrassAction), 1, "BaseScore");
            }
            // start must fall inside the buffer: on a 12-byte buffer, start 12 fails here, and
            // start 10 with length 5 fails next because 15 exceeds 12.
            if(start < 0 || start >= buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("start");
            }
            if(length < 0 || start + length > buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }

            // A new message each call, returned only if DeserializeFields_Static completes without
            // throwing.
            var message = new SimpleAgentTemplate.HideInGrassAction();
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
        public SimpleAgentTemplate.HideInGrassAction Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        ///<summary>
        ///Serializer调用这个方法把来自网络流或者文件流的字节数组反序列化为对象 (Serializer接口实现)
        ///</summary>
        public SimpleAgentTemplate.HideInGrassAction Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                // Null input is routed as (null, 0, 0) to raise the missing-BaseScore exception
                // instead of reading buffer.Length.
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
                // Identical null routing for untyped callers.
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
