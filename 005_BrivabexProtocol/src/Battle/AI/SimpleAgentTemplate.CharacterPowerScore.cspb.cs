/*
 * Converts SimpleAgentTemplate.CharacterPowerScore, a record of five signed score values, to and
 * from ProtoSharp's tagged binary form. Serialize_Static writes tags 1 to 5 in order with ZigZag
 * encoding. DeserializeFields_Static reads them back by tag into a message created by
 * Deserialize_Static, which first validates the buffer range. Every other Serialize and
 * Deserialize member forwards to those static methods, so a field change needs matching edits to
 * the writer calls, the switch cases and the presence checks.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle.AI
{
    ///<summary>
    ///Brivabex.Protocol.Battle.AI.SimpleAgentTemplate.CharacterPowerScore Proto Serializer
    ///</summary>
    public class SimpleAgentTemplate_CharacterPowerScore_Serializer: IProtoSerializer<SimpleAgentTemplate.CharacterPowerScore>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance with no fields of its own, so calls through it behave exactly like the
        /// static methods.
        /// </summary>
        public static readonly SimpleAgentTemplate_CharacterPowerScore_Serializer Instance = new SimpleAgentTemplate_CharacterPowerScore_Serializer();
        /// <summary>
        /// Identifier handed out through MetaId for this message type.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("515e0c63-1101-30ee-bcad-ec994f0cd8e0");
        /// <summary>
        /// MetaData and ReferenceMetaProviders both report null, not empty arrays.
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
        public static byte[] Serialize_Static(SimpleAgentTemplate.CharacterPowerScore message)
        {
            // Null is refused up front; since every field is an int, this is the only input check
            // before writing.
            if (message == null)
            {
                throw new System.ArgumentNullException("message");
            }
            
            var writer = new ProtoSharp.ProtoWriter();

            //int SkillCooldownScore: 技能冷却中分数
            writer.WriteInt32(1,message.SkillCooldownScore,ProtoFieldEncoding.ZigZag);
            
            //int LowRunningAPScore: AP过低的可疾跑的分数
            writer.WriteInt32(2,message.LowRunningAPScore,ProtoFieldEncoding.ZigZag);
            
            //int LowRollingAPScore: AP过低的可回避的分数
            writer.WriteInt32(3,message.LowRollingAPScore,ProtoFieldEncoding.ZigZag);
            
            //int HoldingAttackItemScore: 有攻击道具的分数
            writer.WriteInt32(4,message.HoldingAttackItemScore,ProtoFieldEncoding.ZigZag);
            
            //int HoldingSupplyItemScore: 有补给道具的分数
            writer.WriteInt32(5,message.HoldingSupplyItemScore,ProtoFieldEncoding.ZigZag);
            
            return writer.ToBytesBuffer();
        }

        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组 (泛型转换的强制类型)
        ///</summary>
        public static byte[] SerializeObject_Static(object message)
        {
            // Casting a different type throws InvalidCastException; a null object reaches the
            // ArgumentNullException in Serialize_Static.
            return Serialize_Static((SimpleAgentTemplate.CharacterPowerScore)message);
        }
        
        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组 (Serializer接口实现)
        ///</summary>
        public byte[] Serialize(SimpleAgentTemplate.CharacterPowerScore message)
        {
            return Serialize_Static(message);
        }

        ///<summary>
        ///Serializer调用这个方法把对象序列化为字节数组 (Serializer接口实现 - 泛型转换的强制类型)
        ///</summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            // Explicit interface path for untyped callers, with the same cast behavior as
            // SerializeObject_Static.
            return Serialize_Static((SimpleAgentTemplate.CharacterPowerScore)message);
        }

        ///<summary>
        ///从二进制读者中读取字段
        ///</summary>
        public static void DeserializeFields_Static(SimpleAgentTemplate.CharacterPowerScore message, ProtoSharp.ProtoReader reader)
        {
            // Each flag starts false and becomes true only when its tag is read. A transmitted 0
            // therefore counts as present, while an absent field does not, even though both can
            // leave the property at 0.
            bool has1 = false;
            bool has2 = false;
            bool has3 = false;
            bool has4 = false;
            bool has5 = false;
            
            foreach (var filedReader in reader)
            {
                // Unknown tags find no case and are skipped. If tag 4 appears twice, with 10 and
                // then -2, HoldingAttackItemScore ends at -2 because each hit overwrites the last.
                switch (filedReader.Tag)
                {

                    //int SkillCooldownScore: 技能冷却中分数
                    case 1:
                        // Decoding must use ZigZag to match the writer; a stored 5 decoded as
                        // ZigZag gives -3.
                        message.SkillCooldownScore = filedReader.ToInt32(ProtoFieldEncoding.ZigZag);
                        has1 = true;
                        break;
                        
                    //int LowRunningAPScore: AP过低的可疾跑的分数
                    case 2:
                        message.LowRunningAPScore = filedReader.ToInt32(ProtoFieldEncoding.ZigZag);
                        has2 = true;
                        break;
                        
                    //int LowRollingAPScore: AP过低的可回避的分数
                    case 3:
                        message.LowRollingAPScore = filedReader.ToInt32(ProtoFieldEncoding.ZigZag);
                        has3 = true;
                        break;
                        
                    //int HoldingAttackItemScore: 有攻击道具的分数
                    case 4:
                        message.HoldingAttackItemScore = filedReader.ToInt32(ProtoFieldEncoding.ZigZag);
                        has4 = true;
                        break;
                        
                    //int HoldingSupplyItemScore: 有补给道具的分数
                    case 5:
                        message.HoldingSupplyItemScore = filedReader.ToInt32(ProtoFieldEncoding.ZigZag);
                        has5 = true;
                        break;
                        
                }
            }
            // Presence is checked only after the loop, in tag order, so a payload missing tags 2
            // and 5 reports LowRunningAPScore. Anything assigned before the throw stays on the
            // message passed in.
            if (has1 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.CharacterPowerScore), 1, "SkillCooldownScore");
            }
            if (has2 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.CharacterPowerScore), 2, "LowRunningAPScore");
            }
            if (has3 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.CharacterPowerScore), 3, "LowRollingAPScore");
            }
            if (has4 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.CharacterPowerScore), 4, "HoldingAttackItemScore");
            }
            if (has5 == false)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.CharacterPowerScore), 5, "HoldingSupplyItemScore");
            }
        }

        ///<summary>
        ///Serializer调用这个方法把来自网络流或者文件流的字节数组反序列化为对象
        ///</summary>
        public static SimpleAgentTemplate.CharacterPowerScore Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null or empty input is reported as missing SkillCooldownScore, tag 1, because no
            // field at all could be read from it.
            if(buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(SimpleAgentTemplate.CharacterPowerScore), 1, "SkillCooldownScore");
            }
            // start must index inside the buffer, so on an 8-byte buffer start 8 fails here.
            if(start < 0 || start >= buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("start");
            }
            // A negative length, or one reaching past the end, fails: start 2 with length 7 on 8
            // bytes gives 9, which exceeds 8.
            if(length < 0 || start + length > buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }

            // Each call builds a new message, so results never share state.
            var message = new SimpleAgentTemplate.CharacterPowerScore();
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
        public SimpleAgentTemplate.CharacterPowerScore Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        ///<summary>
        ///Serializer调用这个方法把来自网络流或者文件流的字节数组反序列化为对象 (Serializer接口实现)
        ///</summary>
        public SimpleAgentTemplate.CharacterPowerScore Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                // Null becomes (null, 0, 0), so it raises the missing-field exception like an
                // empty array rather than failing on buffer.Length.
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
                // Untyped counterpart of the overload above, with identical null handling.
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
