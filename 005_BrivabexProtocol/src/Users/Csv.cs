// ProtoSharp generated code. DO NOT EDIT.

using System;
using System.Collections.Generic;
using System.Linq;

using ProtoSharp;
using ProtoSharp.Extensions;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Users
{
	#region Serializers
	public class RunePageConfig_Slot_Serializer : IProtoSerializer<RunePageConfig.Slot>, IProtoSerializer, IProtoMetaProvider
	{
		
		public static readonly RunePageConfig_Slot_Serializer Instance = new RunePageConfig_Slot_Serializer();
		
		public static readonly Guid MetaId_Static = new Guid("bfd5b2fb-a9e9-354f-a3b1-5afe1d691d88");
		public Guid MetaId { get { return MetaId_Static; } }

		public static readonly byte[] MetaData_Static = null;
		public byte[] MetaData { get { return MetaData_Static; } }

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static byte[] Serialize_Static(RunePageConfig.Slot message)
		{
			if (message == null) throw new ArgumentNullException("message");

			var writer = new ProtoWriter();

			writer.WriteInt32(1, (Int32)message.RuneType, ProtoFieldEncoding.Varint);
			writer.WriteUInt32(2, message.Count, ProtoFieldEncoding.Varint);

			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((RunePageConfig.Slot)message);
		}

		public byte[] Serialize(RunePageConfig.Slot message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((RunePageConfig.Slot)message);
		}
		
	
		
		
		public static void DeserializeFields_Static(RunePageConfig.Slot message, ProtoReader reader)
		{
			bool runeType = false;
			bool count = false;

			foreach (var protobuf__field in reader)
			
				switch (protobuf__field.Tag)
				{
					case 1:
						message.RuneType = (RuneType)protobuf__field.ToInt32(ProtoFieldEncoding.Varint);
						runeType = true;
						break;
					case 2:
						message.Count = protobuf__field.ToUInt32(ProtoFieldEncoding.Varint);
						count = true;
						break;
				}

			if (!runeType)
				throw new ProtoMissingRequiredFieldException(typeof(RunePageConfig.Slot), 1, "RuneType");
			if (!count)
				throw new ProtoMissingRequiredFieldException(typeof(RunePageConfig.Slot), 2, "Count");
		}

		public static RunePageConfig.Slot Deserialize_Static(byte[] buffer, int start, int length)
		{
			if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(RunePageConfig.Slot), 1, "RuneType");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

			var res = new RunePageConfig.Slot();
			var reader = new ProtoReader(buffer, start, length);

			DeserializeFields_Static(res, reader);

			return res;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public RunePageConfig.Slot Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public RunePageConfig.Slot Deserialize(byte[] buffer)
		{
			if (buffer == null)
				return Deserialize_Static(null, 0, 0);

			return Deserialize_Static(buffer, 0, buffer.Length);
		}
		
		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			if (buffer == null)
				return Deserialize_Static(null, 0, 0);

			return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}

	public class RuneTemplate_Modifier_Serializer : IProtoSerializer<RuneTemplate.Modifier>, IProtoSerializer, IProtoMetaProvider
	{
		
		public static readonly RuneTemplate_Modifier_Serializer Instance = new RuneTemplate_Modifier_Serializer();
		
		public static readonly Guid MetaId_Static = new Guid("1671c21c-b87a-355d-b7c4-9dd620e1aadf");
		public Guid MetaId { get { return MetaId_Static; } }

		public static readonly byte[] MetaData_Static = null;
		public byte[] MetaData { get { return MetaData_Static; } }

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static byte[] Serialize_Static(RuneTemplate.Modifier message)
		{
			if (message == null) throw new ArgumentNullException("message");

			var writer = new ProtoWriter();

			if (message.GrowthValues != null)
				writer.WritePackedFloats(1, message.GrowthValues);
			if (message.GrowthValue != null)
				writer.WriteFloat(2, message.GrowthValue.Value);

			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((RuneTemplate.Modifier)message);
		}

		public byte[] Serialize(RuneTemplate.Modifier message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((RuneTemplate.Modifier)message);
		}
		
		
		
		public static void DeserializeFields_Static(RuneTemplate.Modifier message, ProtoReader reader)
		{
			
			foreach (var protobuf__field in reader)
			
				switch (protobuf__field.Tag)
				{
					case 1:
						message.GrowthValues = protobuf__field.ToPackedFloats().ToArray();
						break;
					case 2:
						message.GrowthValue = protobuf__field.ToFloat();
						break;
				}
			
		}

		public static RuneTemplate.Modifier Deserialize_Static(byte[] buffer, int start, int length)
		{
			if (buffer == null || buffer.Length == 0 || length == 0) return new RuneTemplate.Modifier();
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

			var res = new RuneTemplate.Modifier();
			var reader = new ProtoReader(buffer, start, length);

			DeserializeFields_Static(res, reader);

			return res;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public RuneTemplate.Modifier Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public RuneTemplate.Modifier Deserialize(byte[] buffer)
		{
			if (buffer == null)
				return Deserialize_Static(null, 0, 0);

			return Deserialize_Static(buffer, 0, buffer.Length);
		}
		
		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			if (buffer == null)
				return Deserialize_Static(null, 0, 0);

			return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}

	public class SignInConfig_Week_Serializer : IProtoSerializer<SignInConfig.Week>, IProtoSerializer, IProtoMetaProvider
	{
		
		public static readonly SignInConfig_Week_Serializer Instance = new SignInConfig_Week_Serializer();
		
		public static readonly Guid MetaId_Static = new Guid("dcbf6d08-b58c-3271-9500-98bab4015b9a");
		public Guid MetaId { get { return MetaId_Static; } }

		public static readonly byte[] MetaData_Static = null;
		public byte[] MetaData { get { return MetaData_Static; } }

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static byte[] Serialize_Static(SignInConfig.Week message)
		{
			if (message == null) throw new ArgumentNullException("message");

			var writer = new ProtoWriter();

			if (message.RewardIds != null)
				foreach (var msg in message.RewardIds)
					writer.WriteString(1, msg, ProtoFieldEncoding.LengthDelimited);

			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((SignInConfig.Week)message);
		}

		public byte[] Serialize(SignInConfig.Week message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((SignInConfig.Week)message);
		}
		
		
		
		public static void DeserializeFields_Static(SignInConfig.Week message, ProtoReader reader)
		{
			var RewardIds__msgs = new List<string>();
			foreach (var protobuf__field in reader)
			
				switch (protobuf__field.Tag)
				{
					case 1:
						RewardIds__msgs.Add(protobuf__field.ToString(ProtoFieldEncoding.LengthDelimited));
						break;
				}
			message.RewardIds = RewardIds__msgs.ToArray();
		}

		public static SignInConfig.Week Deserialize_Static(byte[] buffer, int start, int length)
		{
			if (buffer == null || buffer.Length == 0 || length == 0) return new SignInConfig.Week();
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

			var res = new SignInConfig.Week();
			var reader = new ProtoReader(buffer, start, length);

			DeserializeFields_Static(res, reader);

			return res;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public SignInConfig.Week Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public SignInConfig.Week Deserialize(byte[] buffer)
		{
			if (buffer == null)
				return Deserialize_Static(null, 0, 0);

			return Deserialize_Static(buffer, 0, buffer.Length);
		}
		
		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			if (buffer == null)
				return Deserialize_Static(null, 0, 0);

			return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}

	public class SignInConfig_ContinuousSign_Serializer : IProtoSerializer<SignInConfig.ContinuousSign>, IProtoSerializer, IProtoMetaProvider
	{
		
		public static readonly SignInConfig_ContinuousSign_Serializer Instance = new SignInConfig_ContinuousSign_Serializer();
		
		public static readonly Guid MetaId_Static = new Guid("acc380da-bf56-314c-a8c4-223db72322f8");
		public Guid MetaId { get { return MetaId_Static; } }

		public static readonly byte[] MetaData_Static = null;
		public byte[] MetaData { get { return MetaData_Static; } }

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static byte[] Serialize_Static(SignInConfig.ContinuousSign message)
		{
			if (message == null) throw new ArgumentNullException("message");

			var writer = new ProtoWriter();

			writer.WriteUInt32(1, message.Count, ProtoFieldEncoding.Varint);
			if (message.RewardId == null)
				throw new ProtoMissingRequiredFieldException(typeof(SignInConfig.ContinuousSign), 2, "RewardId");
			writer.WriteString(2, message.RewardId, ProtoFieldEncoding.LengthDelimited);

			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((SignInConfig.ContinuousSign)message);
		}

		public byte[] Serialize(SignInConfig.ContinuousSign message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((SignInConfig.ContinuousSign)message);
		}
		
	
		
		
		public static void DeserializeFields_Static(SignInConfig.ContinuousSign message, ProtoReader reader)
		{
			bool count = false;
			bool rewardId = false;

			foreach (var protobuf__field in reader)
			
				switch (protobuf__field.Tag)
				{
					case 1:
						message.Count = protobuf__field.ToUInt32(ProtoFieldEncoding.Varint);
						count = true;
						break;
					case 2:
						message.RewardId = protobuf__field.ToString(ProtoFieldEncoding.LengthDelimited);
						rewardId = true;
						break;
				}

			if (!count)
				throw new ProtoMissingRequiredFieldException(typeof(SignInConfig.ContinuousSign), 1, "Count");
			if (!rewardId)
				throw new ProtoMissingRequiredFieldException(typeof(SignInConfig.ContinuousSign), 2, "RewardId");
		}

		public static SignInConfig.ContinuousSign Deserialize_Static(byte[] buffer, int start, int length)
		{
			if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(SignInConfig.ContinuousSign), 1, "Count");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

			var res = new SignInConfig.ContinuousSign();
			var reader = new ProtoReader(buffer, start, length);

			DeserializeFields_Static(res, reader);

			return res;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public SignInConfig.ContinuousSign Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public SignInConfig.ContinuousSign Deserialize(byte[] buffer)
		{
			if (buffer == null)
				return Deserialize_Static(null, 0, 0);

			return Deserialize_Static(buffer, 0, buffer.Length);
		}
		
		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			if (buffer == null)
				return Deserialize_Static(null, 0, 0);

			return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}

	#endregion
}
