using System;
using System.Collections.Generic;


namespace Brivabex.Protocol.Characters
{
	public class CharacterProps_Skin_Serializer : ProtoSharp.IProtoSerializer<Protocol.Characters.CharacterProps.Skin>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public System.Guid MetaId
		{
			get
			{
				return MetaId_Static;
			}
		}
		public System.Byte[] MetaData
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
		public readonly static CharacterProps_Skin_Serializer Instance = new CharacterProps_Skin_Serializer();
		public readonly static System.Guid MetaId_Static = new System.Guid("ee9e8760-8602-3af1-a136-922d8a7200c8");
		public readonly static System.Byte[] MetaData_Static = null;
		public readonly static ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public static System.Byte[] Serialize_Static(Protocol.Characters.CharacterProps.Skin message)
		{
			if (message == null) throw new ArgumentNullException("message");
			ProtoSharp.ProtoWriter __writer = new ProtoSharp.ProtoWriter();
			if (message.TemplateId == null) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterProps.Skin), 1, "TemplateId");
			__writer.WriteString(1, message.TemplateId, ProtoSharp.ProtoFieldEncoding.Default);
			if (message.CustomParameters != null)
			{
				foreach (Protocol.Characters.CharacterProps.SkinCustomParameter __item in message.CustomParameters)
				{
					if (__item == null) throw new ProtoSharp.ProtoNullValueException();
					__writer.WriteBytes(2, Protocol.Characters.CharacterProps_SkinCustomParameter_Serializer.Serialize_Static(__item));
				}
			}
			
			
			return __writer.ToBytesBuffer();
		}
		public static System.Byte[] SerializeObject_Static(System.Object message)
		{
			return Serialize_Static((Protocol.Characters.CharacterProps.Skin)message);
		}
		public System.Byte[] Serialize(Protocol.Characters.CharacterProps.Skin message)
		{
			return Serialize_Static(message);
		}
		System.Byte[] ProtoSharp.IProtoSerializer.Serialize(System.Object message)
		{
			return Serialize_Static((Protocol.Characters.CharacterProps.Skin)message);
		}
		public static void DeserializeFields_Static(Protocol.Characters.CharacterProps.Skin message, ProtoSharp.ProtoReader reader)
		{
			bool __isMissingRequiredField = false;
			System.Collections.Generic.ICollection<Protocol.Characters.CharacterProps.SkinCustomParameter> __customParametersField = new System.Collections.Generic.List<Protocol.Characters.CharacterProps.SkinCustomParameter>();
			foreach (var __field in reader)
			{
				switch (__field.Tag)
				{
					case 1:
					{
						message.TemplateId = __field.ToString(ProtoSharp.ProtoFieldEncoding.Default);
						__isMissingRequiredField = true;
						break;
					}
					case 2:
					{
						ProtoSharp.ProtoBufferRef __values = __field.ToBytesRef();
						__customParametersField.Add(Protocol.Characters.CharacterProps_SkinCustomParameter_Serializer.Deserialize_Static(__values.Buffer, __values.Start, __values.Length));
						break;
					}
				}
			}
			
			
			if (!__isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterProps.Skin), 1, "TemplateId");
			message.CustomParameters = System.Linq.Enumerable.ToArray(__customParametersField);
		}
		public static Protocol.Characters.CharacterProps.Skin Deserialize_Static(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterProps.Skin), 1, "TemplateId");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var __retVal = new Protocol.Characters.CharacterProps.Skin();
			var reader = new ProtoSharp.ProtoReader(buffer, start, length);
			DeserializeFields_Static(__retVal, reader);
			return __retVal;
		}
		public static System.Object DeserializeObject_Static(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public Protocol.Characters.CharacterProps.Skin Deserialize(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public Protocol.Characters.CharacterProps.Skin Deserialize(System.Byte[] buffer)
		{
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
		System.Object ProtoSharp.IProtoSerializer.Deserialize(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		System.Object ProtoSharp.IProtoSerializer.Deserialize(System.Byte[] buffer)
		{
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}

namespace Brivabex.Protocol.Characters
{
	public class CharacterProps_Serializer : ProtoSharp.IProtoSerializer<Protocol.Characters.CharacterProps>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public System.Guid MetaId
		{
			get
			{
				return MetaId_Static;
			}
		}
		public System.Byte[] MetaData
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
		public readonly static CharacterProps_Serializer Instance = new CharacterProps_Serializer();
		public readonly static System.Guid MetaId_Static = new System.Guid("c2099405-cb9d-33bf-9e6c-3bf930ad7564");
		public readonly static System.Byte[] MetaData_Static = null;
		public readonly static ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public static System.Byte[] Serialize_Static(Protocol.Characters.CharacterProps message)
		{
			if (message == null) throw new ArgumentNullException("message");
			ProtoSharp.ProtoWriter __writer = new ProtoSharp.ProtoWriter();
			if (message.TemplateId == null) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterProps), 1, "TemplateId");
			__writer.WriteString(1, message.TemplateId, ProtoSharp.ProtoFieldEncoding.Default);
			if (message.Skins != null)
			{
				foreach (Protocol.Characters.CharacterProps.Skin __item in message.Skins)
				{
					if (__item == null) throw new ProtoSharp.ProtoNullValueException();
					__writer.WriteBytes(2, Protocol.Characters.CharacterProps_Skin_Serializer.Serialize_Static(__item));
				}
			}
			
			
			if (message.CurrentSkinTemplateId == null) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterProps), 3, "CurrentSkinTemplateId");
			__writer.WriteString(3, message.CurrentSkinTemplateId, ProtoSharp.ProtoFieldEncoding.Default);
			
			return __writer.ToBytesBuffer();
		}
		public static System.Byte[] SerializeObject_Static(System.Object message)
		{
			return Serialize_Static((Protocol.Characters.CharacterProps)message);
		}
		public System.Byte[] Serialize(Protocol.Characters.CharacterProps message)
		{
			return Serialize_Static(message);
		}
		System.Byte[] ProtoSharp.IProtoSerializer.Serialize(System.Object message)
		{
			return Serialize_Static((Protocol.Characters.CharacterProps)message);
		}
		public static void DeserializeFields_Static(Protocol.Characters.CharacterProps message, ProtoSharp.ProtoReader reader)
		{
			bool __isMissingRequiredField = false;
			message.Skins = new System.Collections.Generic.List<Protocol.Characters.CharacterProps.Skin>();
			var __skinsField = (System.Collections.Generic.ICollection<Protocol.Characters.CharacterProps.Skin>)message.Skins;
			bool __currentSkinTemplateIdField_isMissingRequiredField = false;
			foreach (var __field in reader)
			{
				switch (__field.Tag)
				{
					case 1:
					{
						message.TemplateId = __field.ToString(ProtoSharp.ProtoFieldEncoding.Default);
						__isMissingRequiredField = true;
						break;
					}
					case 2:
					{
						ProtoSharp.ProtoBufferRef __values = __field.ToBytesRef();
						__skinsField.Add(Protocol.Characters.CharacterProps_Skin_Serializer.Deserialize_Static(__values.Buffer, __values.Start, __values.Length));
						break;
					}
					case 3:
					{
						message.CurrentSkinTemplateId = __field.ToString(ProtoSharp.ProtoFieldEncoding.Default);
						__currentSkinTemplateIdField_isMissingRequiredField = true;
						break;
					}
				}
			}
			
			
			if (!__isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterProps), 1, "TemplateId");
			if (!__currentSkinTemplateIdField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterProps), 3, "CurrentSkinTemplateId");
		}
		public static Protocol.Characters.CharacterProps Deserialize_Static(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterProps), 1, "TemplateId");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var __retVal = new Protocol.Characters.CharacterProps();
			var reader = new ProtoSharp.ProtoReader(buffer, start, length);
			DeserializeFields_Static(__retVal, reader);
			return __retVal;
		}
		public static System.Object DeserializeObject_Static(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public Protocol.Characters.CharacterProps Deserialize(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public Protocol.Characters.CharacterProps Deserialize(System.Byte[] buffer)
		{
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
		System.Object ProtoSharp.IProtoSerializer.Deserialize(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		System.Object ProtoSharp.IProtoSerializer.Deserialize(System.Byte[] buffer)
		{
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}

namespace Brivabex.Protocol.Characters
{
	public class SkinTemplateList_Serializer : ProtoSharp.IProtoSerializer<Protocol.Characters.SkinTemplateList>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public System.Guid MetaId
		{
			get
			{
				return MetaId_Static;
			}
		}
		public System.Byte[] MetaData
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
		public readonly static SkinTemplateList_Serializer Instance = new SkinTemplateList_Serializer();
		public readonly static System.Guid MetaId_Static = new System.Guid("bfecda32-c8aa-3b9a-9a04-a45505b61001");
		public readonly static System.Byte[] MetaData_Static = null;
		public readonly static ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public static System.Byte[] Serialize_Static(Protocol.Characters.SkinTemplateList message)
		{
			if (message == null) throw new ArgumentNullException("message");
			ProtoSharp.ProtoWriter __writer = new ProtoSharp.ProtoWriter();
			if (message.Skins != null)
			{
				foreach (Protocol.Characters.SkinTemplate __item in message.Skins)
				{
					if (__item == null) throw new ProtoSharp.ProtoNullValueException();
					__writer.WriteBytes(1, Protocol.Characters.SkinTemplate_Serializer.Serialize_Static(__item));
				}
			}
			
			
			return __writer.ToBytesBuffer();
		}
		public static System.Byte[] SerializeObject_Static(System.Object message)
		{
			return Serialize_Static((Protocol.Characters.SkinTemplateList)message);
		}
		public System.Byte[] Serialize(Protocol.Characters.SkinTemplateList message)
		{
			return Serialize_Static(message);
		}
		System.Byte[] ProtoSharp.IProtoSerializer.Serialize(System.Object message)
		{
			return Serialize_Static((Protocol.Characters.SkinTemplateList)message);
		}
		public static void DeserializeFields_Static(Protocol.Characters.SkinTemplateList message, ProtoSharp.ProtoReader reader)
		{
			System.Collections.Generic.ICollection<Protocol.Characters.SkinTemplate> __skinsField = new System.Collections.Generic.List<Protocol.Characters.SkinTemplate>();
			foreach (var __field in reader)
			{
				switch (__field.Tag)
				{
					case 1:
					{
						ProtoSharp.ProtoBufferRef __values = __field.ToBytesRef();
						__skinsField.Add(Protocol.Characters.SkinTemplate_Serializer.Deserialize_Static(__values.Buffer, __values.Start, __values.Length));
						break;
					}
				}
			}
			
			
			message.Skins = System.Linq.Enumerable.ToArray(__skinsField);
		}
		public static Protocol.Characters.SkinTemplateList Deserialize_Static(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			if (buffer == null || buffer.Length == 0 || length == 0) return new Protocol.Characters.SkinTemplateList ();
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var __retVal = new Protocol.Characters.SkinTemplateList ();
			var reader = new ProtoSharp.ProtoReader(buffer, start, length);
			DeserializeFields_Static(__retVal, reader);
			return __retVal;
		}
		public static System.Object DeserializeObject_Static(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public Protocol.Characters.SkinTemplateList Deserialize(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public Protocol.Characters.SkinTemplateList Deserialize(System.Byte[] buffer)
		{
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
		System.Object ProtoSharp.IProtoSerializer.Deserialize(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		System.Object ProtoSharp.IProtoSerializer.Deserialize(System.Byte[] buffer)
		{
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}

namespace Brivabex.Protocol.Characters
{
	public class CharacterTemplate_Serializer : ProtoSharp.IProtoSerializer<Protocol.Characters.CharacterTemplate>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public System.Guid MetaId
		{
			get
			{
				return MetaId_Static;
			}
		}
		public System.Byte[] MetaData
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
		public readonly static CharacterTemplate_Serializer Instance = new CharacterTemplate_Serializer();
		public readonly static System.Guid MetaId_Static = new System.Guid("7f246bd9-10af-3112-bd30-cd875d4ff0e0");
		public readonly static System.Byte[] MetaData_Static = null;
		public readonly static ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public static System.Byte[] Serialize_Static(Protocol.Characters.CharacterTemplate message)
		{
			if (message == null) throw new ArgumentNullException("message");
			ProtoSharp.ProtoWriter __writer = new ProtoSharp.ProtoWriter();
			__writer.WriteInt32(3, (System.Int32)message.Role, ProtoSharp.ProtoFieldEncoding.Fixed);
			if (message.SkillTemplateId == null) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 4, "SkillTemplateId");
			__writer.WriteString(4, message.SkillTemplateId, ProtoSharp.ProtoFieldEncoding.Default);
			if (message.UnlockGold != null)
			{
				__writer.WriteUInt32(5, message.UnlockGold.Value, ProtoSharp.ProtoFieldEncoding.Fixed);
			}
			
			if (message.UnlockDiamond != null)
			{
				__writer.WriteUInt32(6, message.UnlockDiamond.Value, ProtoSharp.ProtoFieldEncoding.Fixed);
			}
			
			__writer.WriteUInt32(7, message.UnlockLevel, ProtoSharp.ProtoFieldEncoding.Fixed);
			__writer.WriteFloat(11, message.ColliderOffsetX);
			__writer.WriteFloat(12, message.ColliderOffsetY);
			__writer.WriteFloat(13, message.ColliderRadius);
			__writer.WriteUInt32(21, message.MaxAP, ProtoSharp.ProtoFieldEncoding.Fixed);
			__writer.WriteUInt32(22, message.StandAPRecoverySpeed, ProtoSharp.ProtoFieldEncoding.Fixed);
			__writer.WriteUInt32(23, message.MoveAPRecoverySpeed, ProtoSharp.ProtoFieldEncoding.Fixed);
			__writer.WriteFloat(24, message.RunningMaxSpeedOffset);
			__writer.WriteFloat(25, message.RunningMomentumAccelerationOffset);
			__writer.WriteUInt32(26, message.RunningAPConsumptionSpeed, ProtoSharp.ProtoFieldEncoding.Fixed);
			__writer.WriteUInt32(27, message.RunningMinAP, ProtoSharp.ProtoFieldEncoding.Fixed);
			__writer.WriteUInt32(28, message.RollingMinAP, ProtoSharp.ProtoFieldEncoding.Fixed);
			__writer.WriteUInt32(29, message.RollingMaxAP, ProtoSharp.ProtoFieldEncoding.Fixed);
			__writer.WriteUInt32(30, message.RollingMaxDuration, ProtoSharp.ProtoFieldEncoding.Fixed);
			__writer.WriteFloat(31, message.RollingMaxDistance);
			__writer.WriteFloat(41, message.MaxSpeed);
			__writer.WriteFloat(42, message.MinSpeed);
			if (message.Skins == null) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 51, "Skins");
			__writer.WriteBytes(51, Protocol.Characters.SkinTemplateList_Serializer.Serialize_Static(message.Skins));
			__writer.WriteFloat(61, message.CharacterPerceiveRadius);
			__writer.WriteFloat(62, message.CheesePerceiveRadius);
			__writer.WriteUInt32(71, message.MaxPickableEnergyPotionCount, ProtoSharp.ProtoFieldEncoding.Fixed);
			__writer.WriteFloat(72, message.TransportCheeseSpeedOffset);
			__writer.WriteUInt32(81, message.EatSpeed, ProtoSharp.ProtoFieldEncoding.Fixed);
			__writer.WriteUInt32(91, message.MaxHP, ProtoSharp.ProtoFieldEncoding.Fixed);
			if (message.Id == null) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 1, "Id");
			__writer.WriteString(1, message.Id, ProtoSharp.ProtoFieldEncoding.Default);
			
			return __writer.ToBytesBuffer();
		}
		public static System.Byte[] SerializeObject_Static(System.Object message)
		{
			return Serialize_Static((Protocol.Characters.CharacterTemplate)message);
		}
		public System.Byte[] Serialize(Protocol.Characters.CharacterTemplate message)
		{
			return Serialize_Static(message);
		}
		System.Byte[] ProtoSharp.IProtoSerializer.Serialize(System.Object message)
		{
			return Serialize_Static((Protocol.Characters.CharacterTemplate)message);
		}
		public static void DeserializeFields_Static(Protocol.Characters.CharacterTemplate message, ProtoSharp.ProtoReader reader)
		{
			bool __roleField_isMissingRequiredField = false;
			bool __skillTemplateIdField_isMissingRequiredField = false;
			bool __unlockLevelField_isMissingRequiredField = false;
			bool __colliderOffsetXField_isMissingRequiredField = false;
			bool __colliderOffsetYField_isMissingRequiredField = false;
			bool __colliderRadiusField_isMissingRequiredField = false;
			bool __maxAPField_isMissingRequiredField = false;
			bool __standAPRecoverySpeedField_isMissingRequiredField = false;
			bool __moveAPRecoverySpeedField_isMissingRequiredField = false;
			bool __runningMaxSpeedOffsetField_isMissingRequiredField = false;
			bool __runningMomentumAccelerationOffsetField_isMissingRequiredField = false;
			bool __runningAPConsumptionSpeedField_isMissingRequiredField = false;
			bool __runningMinAPField_isMissingRequiredField = false;
			bool __rollingMinAPField_isMissingRequiredField = false;
			bool __rollingMaxAPField_isMissingRequiredField = false;
			bool __rollingMaxDurationField_isMissingRequiredField = false;
			bool __rollingMaxDistanceField_isMissingRequiredField = false;
			bool __maxSpeedField_isMissingRequiredField = false;
			bool __minSpeedField_isMissingRequiredField = false;
			bool __skinsField_isMissingRequiredField = false;
			bool __characterPerceiveRadiusField_isMissingRequiredField = false;
			bool __cheesePerceiveRadiusField_isMissingRequiredField = false;
			bool __maxPickableEnergyPotionCountField_isMissingRequiredField = false;
			bool __transportCheeseSpeedOffsetField_isMissingRequiredField = false;
			bool __eatSpeedField_isMissingRequiredField = false;
			bool __maxHPField_isMissingRequiredField = false;
			bool __idField_isMissingRequiredField = false;
			foreach (var __field in reader)
			{
				switch (__field.Tag)
				{
					case 3:
					{
						message.Role = (Protocol.Characters.CharacterRole)__field.ToInt32(ProtoSharp.ProtoFieldEncoding.Fixed);
						__roleField_isMissingRequiredField = true;
						break;
					}
					case 4:
					{
						message.SkillTemplateId = __field.ToString(ProtoSharp.ProtoFieldEncoding.Default);
						__skillTemplateIdField_isMissingRequiredField = true;
						break;
					}
					case 5:
					{
						message.UnlockGold = __field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed);
						break;
					}
					case 6:
					{
						message.UnlockDiamond = __field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed);
						break;
					}
					case 7:
					{
						message.UnlockLevel = __field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed);
						__unlockLevelField_isMissingRequiredField = true;
						break;
					}
					case 11:
					{
						message.ColliderOffsetX = __field.ToFloat();
						__colliderOffsetXField_isMissingRequiredField = true;
						break;
					}
					case 12:
					{
						message.ColliderOffsetY = __field.ToFloat();
						__colliderOffsetYField_isMissingRequiredField = true;
						break;
					}
					case 13:
					{
						message.ColliderRadius = __field.ToFloat();
						__colliderRadiusField_isMissingRequiredField = true;
						break;
					}
					case 21:
					{
						message.MaxAP = __field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed);
						__maxAPField_isMissingRequiredField = true;
						break;
					}
					case 22:
					{
						message.StandAPRecoverySpeed = __field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed);
						__standAPRecoverySpeedField_isMissingRequiredField = true;
						break;
					}
					case 23:
					{
						message.MoveAPRecoverySpeed = __field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed);
						__moveAPRecoverySpeedField_isMissingRequiredField = true;
						break;
					}
					case 24:
					{
						message.RunningMaxSpeedOffset = __field.ToFloat();
						__runningMaxSpeedOffsetField_isMissingRequiredField = true;
						break;
					}
					case 25:
					{
						message.RunningMomentumAccelerationOffset = __field.ToFloat();
						__runningMomentumAccelerationOffsetField_isMissingRequiredField = true;
						break;
					}
					case 26:
					{
						message.RunningAPConsumptionSpeed = __field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed);
						__runningAPConsumptionSpeedField_isMissingRequiredField = true;
						break;
					}
					case 27:
					{
						message.RunningMinAP = __field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed);
						__runningMinAPField_isMissingRequiredField = true;
						break;
					}
					case 28:
					{
						message.RollingMinAP = __field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed);
						__rollingMinAPField_isMissingRequiredField = true;
						break;
					}
					case 29:
					{
						message.RollingMaxAP = __field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed);
						__rollingMaxAPField_isMissingRequiredField = true;
						break;
					}
					case 30:
					{
						message.RollingMaxDuration = __field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed);
						__rollingMaxDurationField_isMissingRequiredField = true;
						break;
					}
					case 31:
					{
						message.RollingMaxDistance = __field.ToFloat();
						__rollingMaxDistanceField_isMissingRequiredField = true;
						break;
					}
					case 41:
					{
						message.MaxSpeed = __field.ToFloat();
						__maxSpeedField_isMissingRequiredField = true;
						break;
					}
					case 42:
					{
						message.MinSpeed = __field.ToFloat();
						__minSpeedField_isMissingRequiredField = true;
						break;
					}
					case 51:
					{
						ProtoSharp.ProtoBufferRef __values = __field.ToBytesRef();
						message.Skins = Protocol.Characters.SkinTemplateList_Serializer.Deserialize_Static(__values.Buffer, __values.Start, __values.Length);
						__skinsField_isMissingRequiredField = true;
						break;
					}
					case 61:
					{
						message.CharacterPerceiveRadius = __field.ToFloat();
						__characterPerceiveRadiusField_isMissingRequiredField = true;
						break;
					}
					case 62:
					{
						message.CheesePerceiveRadius = __field.ToFloat();
						__cheesePerceiveRadiusField_isMissingRequiredField = true;
						break;
					}
					case 71:
					{
						message.MaxPickableEnergyPotionCount = __field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed);
						__maxPickableEnergyPotionCountField_isMissingRequiredField = true;
						break;
					}
					case 72:
					{
						message.TransportCheeseSpeedOffset = __field.ToFloat();
						__transportCheeseSpeedOffsetField_isMissingRequiredField = true;
						break;
					}
					case 81:
					{
						message.EatSpeed = __field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed);
						__eatSpeedField_isMissingRequiredField = true;
						break;
					}
					case 91:
					{
						message.MaxHP = __field.ToUInt32(ProtoSharp.ProtoFieldEncoding.Fixed);
						__maxHPField_isMissingRequiredField = true;
						break;
					}
					case 1:
					{
						message.Id = __field.ToString(ProtoSharp.ProtoFieldEncoding.Default);
						__idField_isMissingRequiredField = true;
						break;
					}
				}
			}
			
			
			if (!__roleField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 3, "Role");
			if (!__skillTemplateIdField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 4, "SkillTemplateId");
			if (!__unlockLevelField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 7, "UnlockLevel");
			if (!__colliderOffsetXField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 11, "ColliderOffsetX");
			if (!__colliderOffsetYField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 12, "ColliderOffsetY");
			if (!__colliderRadiusField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 13, "ColliderRadius");
			if (!__maxAPField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 21, "MaxAP");
			if (!__standAPRecoverySpeedField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 22, "StandAPRecoverySpeed");
			if (!__moveAPRecoverySpeedField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 23, "MoveAPRecoverySpeed");
			if (!__runningMaxSpeedOffsetField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 24, "RunningMaxSpeedOffset");
			if (!__runningMomentumAccelerationOffsetField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 25, "RunningMomentumAccelerationOffset");
			if (!__runningAPConsumptionSpeedField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 26, "RunningAPConsumptionSpeed");
			if (!__runningMinAPField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 27, "RunningMinAP");
			if (!__rollingMinAPField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 28, "RollingMinAP");
			if (!__rollingMaxAPField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 29, "RollingMaxAP");
			if (!__rollingMaxDurationField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 30, "RollingMaxDuration");
			if (!__rollingMaxDistanceField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 31, "RollingMaxDistance");
			if (!__maxSpeedField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 41, "MaxSpeed");
			if (!__minSpeedField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 42, "MinSpeed");
			if (!__skinsField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 51, "Skins");
			if (!__characterPerceiveRadiusField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 61, "CharacterPerceiveRadius");
			if (!__cheesePerceiveRadiusField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 62, "CheesePerceiveRadius");
			if (!__maxPickableEnergyPotionCountField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 71, "MaxPickableEnergyPotionCount");
			if (!__transportCheeseSpeedOffsetField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 72, "TransportCheeseSpeedOffset");
			if (!__eatSpeedField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 81, "EatSpeed");
			if (!__maxHPField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 91, "MaxHP");
			if (!__idField_isMissingRequiredField) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 1, "Id");
		}
		public static Protocol.Characters.CharacterTemplate Deserialize_Static(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Protocol.Characters.CharacterTemplate), 3, "Role");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var __retVal = new Protocol.Characters.CharacterTemplate();
			var reader = new ProtoSharp.ProtoReader(buffer, start, length);
			DeserializeFields_Static(__retVal, reader);
			return __retVal;
		}
		public static System.Object DeserializeObject_Static(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public Protocol.Characters.CharacterTemplate Deserialize(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public Protocol.Characters.CharacterTemplate Deserialize(System.Byte[] buffer)
		{
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
		System.Object ProtoSharp.IProtoSerializer.Deserialize(System.Byte[] buffer, System.Int32 start, System.Int32 length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		System.Object ProtoSharp.IProtoSerializer.Deserialize(System.Byte[] buffer)
		{
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}
