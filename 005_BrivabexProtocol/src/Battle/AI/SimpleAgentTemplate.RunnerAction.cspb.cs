/*
 * Converts SimpleAgentTemplate.RunnerAction to and from ProtoSharp's tagged binary form. Its seven
 * fields sit in two tag groups: 1 to 3 for the running settings and 11 to 14 for the rolling
 * settings. Serialize_Static writes both groups. DeserializeFields_Static reads them back by tag
 * into the message Deserialize_Static creates after checking the buffer window, then requires all
 * seven tags. Every other Serialize and Deserialize member forwards to these static methods, so
 * adding a field means a new writer call, a new switch case and a new presence check with the same
 * tag number.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle.AI
{
    ///<summary>
    ///Brivabex.Protocol.Battle.AI.SimpleAgentTemplate.RunnerAction Proto Serializer
    ///</summary>
    public class SimpleAgentTemplate_RunnerAction_Serializer: IProtoSerializer<SimpleAgentTemplate.RunnerAction>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance with no state, for callers that work through the serializer interfaces.
        /// </summary>
        public static readonly SimpleAgentTemplate_RunnerAction_Serializer Instance = new SimpleAgentTemplate_RunnerAction_Serializer();
        public static readonly System.Guid MetaId_Static = new System.Guid("66ea0fb3-dc7b-3e4d-8c15-4a7edd210435");
        /// <summary>
        /// MetaData and ReferenceMetaProviders hand back these null values unchanged.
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
        public static byte[] Serialize_Static(SimpleAgentTemplate.RunnerAction message)
        {
            // Null is rejected before writing; all seven fields are value types, so nothing else
            // is checked.
            if (message == null)
            {
                throw new System.ArgumentNullException("message");
            }
            
            var writer = new ProtoSharp.ProtoWriter();
            
            //uint RunningExraAP
            writer.WriteUInt32(1,message.RunningExraAP,ProtoFieldEncoding.Varint);
            
            //uint RunningCooldownDuration
            writer.WriteUInt32(2,message.RunningCooldownDuration,ProtoFieldEncoding.Varint);
            
            //bool ResetRunningCooldownAfterDeath: 角色被击倒后是否重置疾跑的冷却剩余时间
            writer.WriteBool(3,message.ResetRunningCooldownAfterDeath);
            
            //uint RollingExraAP
            writer.WriteUInt32(11,message.RollingExraAP,ProtoFieldEncoding.Varint);
            
            //uint RollingCooldownDuration
            writer.WriteUInt32(12,message.RollingCooldownDuration,ProtoFieldEncoding.Varint);
            
            //bool ResetRollingCooldownAfterDeath: 角色被击倒后是否重置回避冷却剩余时间
            writer.WriteBool(13,message.ResetRollingCooldownAfterDeath);
            
            //float RollingEscapeDistance: 回避后，一定会至少和目标保有这么长的距离
            writer.WriteFloat(14,message.RollingEscapeDistance);
            
            return writer.ToBytesBuffer();
        }

        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组 (泛型转换的强制类型)
        ///</summary>
        public static byte[] SerializeObject_Static(object message)
        {
            // A mismatched object fails the cast with InvalidCastException; null continues to the
            // ArgumentNullException in Serialize_Static.
            return Serialize_Static((SimpleAgentTemplate.RunnerAction)message);
        }
        
        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组 (Serializer接口实现)
        ///</summary>
        public byte[] Serialize(SimpleAgentTemplate.RunnerAction message)
        {
            return Serialize_Static(message);
        }

        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组 (Serializer接口实现 - 泛型转换的强制类型)
        ///</summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((SimpleAgentTemplate.RunnerAction)message);
        }

        ///<summary>
        ///从二进制读者中读取字段
        ///</summary>
        public static void DeserializeFields_Static(SimpleAgentTemplate.RunnerAction message, ProtoSharp.ProtoReader reader)
        {
            // Seven presence flags, each named after the tag it tracks. A sent 0 or false must
            // count as present, which the message's own values cannot show.
            bool has1 = false;
            bool has2 = false;
            bool has3 = false;
            bool has11 = false;
            bool has12 = false;
            bool has13 = false;
            bool has14 = false;
            //RunningExraAP
            //RunningCooldownDuration
            //ResetRunningCooldownAfterDeath
            //RollingExraAP
            //RollingCooldownDuration
            //ResetRollingCooldownAfterDeath
            //RollingEscapeDistance
            foreach (var filedReader in reader)
            {
                // Tags 4 to 10 and any above 14 match no case and are skipped, leaving the message
                // as it was. A repeated tag keeps the last value, so tag 12 arriving with 30 and
                // then 45 leaves 45.
                switch (filedReader.Tag)
                {
                    //uint RunningExraAP
                    case 1:
                        // Read as unsigned Varint to mirror the writer; each uint field must use
                        // the same encoding on both sides.
                        message.RunningExraAP = filedReader.ToUInt32(ProtoFieldEncoding.Varint);
                        has1 = true;
                        break;
                        
                    //uint RunningCooldownDuration
                    case 2:
                        message.RunningCooldownDuration = filedReader.ToUInt32(ProtoFieldEncoding.Varint);
                        has2 = true;
                        break;
                        
                    //bool ResetRunningCooldownAfterDeath: 角色被击倒后是否重置疾跑的冷却剩余时间
                    case 3:
                        message.ResetRunningCooldownAfterDeath = filedReader.ToBool();
                        has3 = true;
                        break;
                        
                    //uint RollingExraAP
                    case 11:
                        message.RollingExraAP = filedReader.ToUInt32(ProtoFieldEncoding.Varint);
                        has11 = true;
                        break;
                        
                    //uint RollingCooldownDuration
                    case 12:
                        message.RollingCooldownDuration = filedReader.ToUInt32(ProtoFieldEncoding.Varint);
                        has12 = true;
                        break;
                        
                    //bool ResetRollingCooldownAfterDeath: 角色被击倒后是否重置回避冷却剩余时间
                    case 13:
                        message.ResetRollingCooldownAfterDeath = filedReader.ToBool();
                        has13 = true;
                        break;
                        
                    //float RollingEscapeDistance: 回避后，一定会至少和目标保有这么长的距离
                    case 14:
                        // RollingEscapeDistance is the only float here, decoded with ToFloat to
                        // match WriteFloat.
                        message.RollingEscapeDistance = filedReader.ToFloat();
                        has14 = true;
                        break;
                        
                }
            }
            // Flags are tested in the order 1, 2, 3, 11, 12, 13, 14, so input lacking tags 2 and
            // 13 reports RunningCooldownDuration. Values already assigned stay on a
            // caller-supplied message.
            if (has1 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.RunnerAction), 1, "RunningExraAP");
            }
            if (has2 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.RunnerAction), 2, "RunningCooldownDuration");
            }
            if (has3 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.RunnerAction), 3, "ResetRunningCooldownAfterDeath");
            }
            if (has11 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.RunnerAction), 11, "RollingExraAP");
            }
            if (has12 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.RunnerAction), 12, "RollingCooldownDuration");
            }
            if (has13 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.RunnerAction), 13, "ResetRollingCooldownAfterDeath");
            }
            if (has14 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.RunnerAction), 14, "RollingEscapeDistance");
            }
        }

        ///<summary>
        ///Serializer调用这个方法把来自网络流或者文件流的字节数组反序列化为对象
        ///</summary>
        public static SimpleAgentTemplate.RunnerAction Deserialize_Static(byte[] buffer, int start, int length)
        {
            if(buffer == null || buffer.Length == 0 || length == 0)
            {
                // Null, empty or zero-length input is reported as missing RunningExraAP, tag 1,
                // since nothing could be read.
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.RunnerAction), 1, "RunningExraAP");
            }
            // For a 16-byte buffer, start 16 fails here, and start 10 with length 8 fails the next
            // check because 18 exceeds 16.
            if(start < 0 || start >= buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("start");
            }
            if(length < 0 || start + length > buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }

            // Each call fills a brand-new message, which is returned only after all presence
            // checks pass.
            var message = new SimpleAgentTemplate.RunnerAction();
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
        public SimpleAgentTemplate.RunnerAction Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        ///<summary>
        ///Serializer调用这个方法把来自网络流或者文件流的字节数组反序列化为对象 (Serializer接口实现)
        ///</summary>
        public SimpleAgentTemplate.RunnerAction Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                // Null goes through as (null, 0, 0), so it raises the missing-field exception
                // rather than reading buffer.Length.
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
            // Untyped interface form of the three-argument Deserialize, with the same checks.
            return Deserialize_Static(buffer, start, length);
        }

        ///<summary>
        ///Serializer调用这个方法把来自网络流或者文件流的字节数组反序列化为对象 (Serializer接口实现 - 泛型转换的强制类型)
        ///</summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                // Same null routing for the untyped single-argument interface member.
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
