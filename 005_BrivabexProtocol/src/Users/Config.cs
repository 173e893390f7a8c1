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

	public class LadderTournamentConfig_TierTemplate_Serializer : IProtoSerializer<LadderTournamentConfig.TierTemplate>, IProtoSerializer, IProtoMetaProvider
	{
		
		public static readonly LadderTournamentConfig_TierTemplate_Serializer Instance = new LadderTournamentConfig_TierTemplate_Serializer();
		
		public static readonly Guid MetaId_Static = new Guid("6350a2d3-e878-39e5-96c3-4d2812d2c728");
		public Guid MetaId { get { return MetaId_Static; } }

		public static readonly byte[] MetaData_Static = null;
		public byte[] MetaData { get { return MetaData_Static; } }

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static byte[] Serialize_Static(LadderTournamentConfig.TierTemplate message)
		{
			if (message == null) throw new ArgumentNullException("message");

			var writer = new ProtoWriter();

			writer.WriteUInt32(2, message.Cups, ProtoFieldEncoding.Varint);
			if (message.WinCupChanges != null)
				writer.WritePackedInt32s(11, message.WinCupChanges, ProtoFieldEncoding.ZigZag);
			if (message.LoseCupChanges != null)
				writer.WritePackedInt32s(12, message.LoseCupChanges, ProtoFieldEncoding.ZigZag);
			if (message.Rewards != null)
				foreach (var msg in message.Rewards)
					writer.WriteString(20, msg, ProtoFieldEncoding.LengthDelimited);
			writer.WriteInt32(1, (Int32)message.Id, ProtoFieldEncoding.Varint);

			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((LadderTournamentConfig.TierTemplate)message);
		}

		public byte[] Serialize(LadderTournamentConfig.TierTemplate message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((LadderTournamentConfig.TierTemplate)message);
		}
		
	
		
		
		public static void DeserializeFields_Static(LadderTournamentConfig.TierTemplate message, ProtoReader reader)
		{
			bool cups = false;
			var Rewards__msgs = new List<string>();
			bool id = false;

			foreach (var protobuf__field in reader)
			
				switch (protobuf__field.Tag)
				{
					case 2:
						message.Cups = protobuf__field.ToUInt32(ProtoFieldEncoding.Varint);
						cups = true;
						break;
					case 11:
						message.WinCupChanges = protobuf__field.ToPackedInt32s(ProtoFieldEncoding.ZigZag).ToArray();
						break;
					case 12:
						message.LoseCupChanges = protobuf__field.ToPackedInt32s(ProtoFieldEncoding.ZigZag).ToArray();
						break;
					case 20:
						Rewards__msgs.Add(protobuf__field.ToString(ProtoFieldEncoding.LengthDelimited));
						break;
					case 1:
						message.Id = (LadderTier)protobuf__field.ToInt32(ProtoFieldEncoding.Varint);
						id = true;
						break;
				}

			if (!cups)
				throw new ProtoMissingRequiredFieldException(typeof(LadderTournamentConfig.TierTemplate), 2, "Cups");
			message.Rewards = Rewards__msgs.ToArray();
			if (!id)
				throw new ProtoMissingRequiredFieldException(typeof(LadderTournamentConfig.TierTemplate), 1, "Id");
		}

		public static LadderTournamentConfig.TierTemplate Deserialize_Static(byte[] buffer, int start, int length)
		{
			if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(LadderTournamentConfig.TierTemplate), 2, "Cups");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

			var res = new LadderTournamentConfig.TierTemplate();
			var reader = new ProtoReader(buffer, start, length);

			DeserializeFields_Static(res, reader);

			return res;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public LadderTournamentConfig.TierTemplate Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public LadderTournamentConfig.TierTemplate Deserialize(byte[] buffer)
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

	public class LadderTournamentConfig_SeasonTemplate_Serializer : IProtoSerializer<LadderTournamentConfig.SeasonTemplate>, IProtoSerializer, IProtoMetaProvider
	{
		
		public static readonly LadderTournamentConfig_SeasonTemplate_Serializer Instance = new LadderTournamentConfig_SeasonTemplate_Serializer();
		
		public static readonly Guid MetaId_Static = new Guid("3049a86e-9f73-3f64-8e02-b3a27df7121e");
		public Guid MetaId { get { return MetaId_Static; } }

		public static readonly byte[] MetaData_Static = null;
		public byte[] MetaData { get { return MetaData_Static; } }

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static byte[] Serialize_Static(LadderTournamentConfig.SeasonTemplate message)
		{
			if (message == null) throw new ArgumentNullException("message");

			var writer = new ProtoWriter();

			writer.WriteBytes(2, ProtoDateTimeSerializer.Instance.Serialize(message.StartTime));
			writer.WriteBytes(3, ProtoDateTimeSerializer.Instance.Serialize(message.EndTime));
			writer.WriteUInt32(1, message.Id, ProtoFieldEncoding.Varint);

			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((LadderTournamentConfig.SeasonTemplate)message);
		}

		public byte[] Serialize(LadderTournamentConfig.SeasonTemplate message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((LadderTournamentConfig.SeasonTemplate)message);
		}
		
	
		public static void DeserializeFields_Static(LadderTournamentConfig.SeasonTemplate message, ProtoReader reader)
		{
			bool startTime = false;
			bool endTime = false;
			bool id = false;

			foreach (var protobuf__field in reader)
			
				switch (protobuf__field.Tag)
				{
					case 2:
						var startTime_ref = protobuf__field.ToBytesRef();
						message.StartTime = ProtoDateTimeSerializer.Instance.Deserialize(startTime_ref.Buffer, startTime_ref.Start, startTime_ref.Length);
						startTime = true;
						break;
					case 3:
						var endTime_ref = protobuf__field.ToBytesRef();
						message.EndTime = ProtoDateTimeSerializer.Instance.Deserialize(endTime_ref.Buffer, endTime_ref.Start, endTime_ref.Length);
						endTime = true;
						break;
					case 1:
						message.Id = protobuf__field.ToUInt32(ProtoFieldEncoding.Varint);
						id = true;
						break;
				}

			
			if (!startTime)
				throw new ProtoMissingRequiredFieldException(typeof(LadderTournamentConfig.SeasonTemplate), 2, "StartTime");
			if (!endTime)
				throw new ProtoMissingRequiredFieldException(typeof(LadderTournamentConfig.SeasonTemplate), 3, "EndTime");
			if (!id)
				throw new ProtoMissingRequiredFieldException(typeof(LadderTournamentConfig.SeasonTemplate), 1, "Id");
		}

		public static LadderTournamentConfig.SeasonTemplate Deserialize_Static(byte[] buffer, int start, int length)
		{
			if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(LadderTournamentConfig.SeasonTemplate), 2, "StartTime");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

			var res = new LadderTournamentConfig.SeasonTemplate();
			var reader = new ProtoReader(buffer, start, length);

			DeserializeFields_Static(res, reader);

			return res;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public LadderTournamentConfig.SeasonTemplate Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		public LadderTournamentConfig.SeasonTemplate Deserialize(byte[] buffer)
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
