/*
 * Defines a storage spot owned by one team and the template that configures it, plus the
 * hand-written protobuf serializer for that template. When the component initializes, it adds a
 * box trigger slightly larger than the template's collider. On clients only, a character entering
 * that trigger raises OnCheeseStorageSpotTouched. The serializer writes the base
 * SceneElementTemplate as a nested message under tag 127, followed by the two spot fields, and
 * reads them back in any order.
 */
using System;
using ProtoSharp.Inspection;
using System.Xml.Serialization;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
	[ProtoMessage, FbMessage]
	public class CheeseStorageSpotTemplate : SceneElementTemplate
	{
		/// <summary>
		/// The margin that enlarges the trigger beyond the template collider; it is a required
		/// field when deserializing.
		/// </summary>
		[XmlAttribute, ProtoField(1), FbField(1)]
		public float TriggerSize  = 0.1f;

		[XmlAttribute, ProtoField(2), FbField(2)]
		public BattleTeamId OwnerTeamId;

		public override void Validate()
		{
			base.Validate();
			// A collider is required because OnInitialize casts the created collider to
			// BoxColliderTemplate to size the trigger.
			ValidateColliderExists();
			OwnerTeamId.ValidateIsDefined("队伍 ID");
		}
	}

	public sealed class CheeseStorageSpot : SceneElementComponent
	{
		public delegate void CheeseTransportedEventHandler(CheeseStorageSpot sender, CheeseTransporter transporter, Cheese cheese);
		public delegate void CheeseStorageSpotEventHandler(CheeseStorageSpot sender, Character character);

		public event CheeseStorageSpotEventHandler OnCheeseStorageSpotTouched;

		public CheeseTransportedEventHandler       OnCheeseTransported;

		protected override void OnInitialize()
		{
			base.OnInitialize();
			// The cast means the template's collider must be a box collider.
			var collder  = (BoxColliderTemplate)Template.CreateCollider();  // Use a larger trigger for transporting the entity more easily.
			// The trigger reuses the collider's offset and widens its size by a vector built from
			// 2 × TriggerSize, which is 0.2 with the default 0.1.
			Trigger      = Entity.AddComponent<BoxCollider>(new BoxColliderSettings()
			{
				Center  = collder.Offset,
				Size    = collder.Size + new Vector2D(Template.TriggerSize * 2),
				LayerId = (int)CollisionLayer.CheeseStorageSpot,
			});
		}

		protected override void OnStart()
		{
			base.OnStart();
			if(IsClient)
			{
				// Touch handling is client only; the handler is removed in OnDestroy under the
				// same IsClient check, so subscriptions stay paired.
				Trigger.OnCollisionEnter += Client_OnCollisionEnter;
			}
		}

		protected override void OnDestroy()
		{
			if(IsClient)
			{
				Trigger.OnCollisionEnter -= Client_OnCollisionEnter;
			}
			base.OnDestroy();
		}

		private void Client_OnCollisionEnter(Collider collider)
		{
			// Colliders that do not belong to a character are ignored.
			if(collider.IsCharacterCollider(out var character))
			{
				OnCheeseStorageSpotTouched?.Invoke(this, character);
			}
		}

		/// <summary>
		/// Compares only the team's TeamId with OwnerTeamId from the template.
		/// </summary>
		public bool IsOwnerTeam(Team team)
		{
			return team.TeamId == Template.OwnerTeamId;
		}

		public CheeseStorageSpotTemplate Template => (CheeseStorageSpotTemplate)ElementTemplate;

		public BoxCollider               Trigger
		{
			get;
			private set;
		}
	}


	public class CheeseStorageSpotTemplate_Serializer : IProtoSerializer<CheeseStorageSpotTemplate>, IProtoSerializer, IProtoMetaProvider
	{
		public Guid MetaId => MetaId_Static;

		public byte[] MetaData => MetaData_Static;

		public IProtoMetaProvider[] ReferenceMetaProviders => ReferenceMetaProviders_Static;

		/// <summary>
		/// Writes the base template first as a nested byte block under tag 127, then TriggerSize as
		/// a float and OwnerTeamId as a fixed-width int.
		/// </summary>
		public static byte[] Serialize_Static(CheeseStorageSpotTemplate message)
		{
			if (message == null)
				throw new ArgumentNullException("message");
			ProtoWriter writer_ = new ProtoWriter();
			byte[] subBuffer;
			subBuffer = SceneElementTemplate_Serializer.Serialize_Static(message);
			writer_.WriteBytes(127, subBuffer);
			writer_.WriteFloat(1, message.TriggerSize);
			writer_.WriteInt32(2, (int)message.OwnerTeamId, ProtoFieldEncoding.FixedInt);
			return writer_.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((CheeseStorageSpotTemplate)message);
		}

		public byte[] Serialize(CheeseStorageSpotTemplate message)
		{
			return CheeseStorageSpotTemplate_Serializer.Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return CheeseStorageSpotTemplate_Serializer.Serialize_Static((CheeseStorageSpotTemplate)message);
		}

		/// <summary>
		/// Fields can come in any order and unknown tags are skipped. An empty nested block under
		/// tag 127 leaves the base fields untouched, while a missing tag 1 or 2 throws once the
		/// whole buffer has been read.
		/// </summary>
		public static void DeserializeFields_Static(CheeseStorageSpotTemplate message, ProtoReader reader)
		{
			bool TriggerSize_found = false;
			bool OwnerTeamId_found = false;
			foreach (ProtoFieldReader fld in reader)
			{
				switch (fld.Tag)
				{
					case 1:
						{
							message.TriggerSize = fld.ToFloat();
							TriggerSize_found = true;
						}
						break;
					case 2:
						{
							message.OwnerTeamId = (BattleTeamId)fld.ToInt32(ProtoFieldEncoding.FixedInt);
							OwnerTeamId_found = true;
						}
						break;
					case 127:
						ProtoBufferRef buffer_;
						ProtoReader subReader_;

						buffer_ = fld.ToBytesRef();
						if (buffer_.Length > 0)
						{
							subReader_ = new ProtoReader(buffer_.Buffer, buffer_.Start, buffer_.Length);
							SceneElementTemplate_Serializer.DeserializeFields_Static(message, subReader_);
						}

						break;
					default:
						break;
				}
			}

			if (!TriggerSize_found)
				throw new ProtoMissingRequiredFieldException(typeof(CheeseStorageSpotTemplate), 1, "TriggerSize");
			if (!OwnerTeamId_found)
				throw new ProtoMissingRequiredFieldException(typeof(CheeseStorageSpotTemplate), 2, "OwnerTeamId");
		}

		public static CheeseStorageSpotTemplate Deserialize_Static(byte[] buffer, int start, int length)
		{
			// A null or empty buffer, or a zero length, is reported as a missing TriggerSize
			// before any reading starts.
			if (buffer == null || buffer.Length == 0 || length == 0)
				throw new ProtoMissingRequiredFieldException(typeof(CheeseStorageSpotTemplate), 1, "TriggerSize");
			if (start < 0 || start >= buffer.Length)
				throw new ArgumentOutOfRangeException("start");
			// start and length must describe a range inside the buffer; for example, start 4 with
			// length 10 on an 8-byte buffer throws for length.
			if (length < 0 || start + length > buffer.Length)
				throw new ArgumentOutOfRangeException("length");

			CheeseStorageSpotTemplate message = new CheeseStorageSpotTemplate();
			ProtoReader reader = new ProtoReader(buffer, start, length);
			CheeseStorageSpotTemplate_Serializer.DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return CheeseStorageSpotTemplate_Serializer.Deserialize_Static(buffer, start, length);
		}

		public CheeseStorageSpotTemplate Deserialize(byte[] buffer, int start, int length)
		{
			return CheeseStorageSpotTemplate_Serializer.Deserialize_Static(buffer, start, length);
		}

		public CheeseStorageSpotTemplate Deserialize(byte[] buffer)
		{
			// A null buffer goes through the same path as an empty one and ends in the
			// missing-field exception.
			if (buffer == null)
				return Deserialize_Static(null, 0, 0);
			else
				return Deserialize_Static(buffer, 0, buffer.Length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return CheeseStorageSpotTemplate_Serializer.Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			if (buffer == null)
				return CheeseStorageSpotTemplate_Serializer.Deserialize_Static(null, 0, 0);
			else
				return CheeseStorageSpotTemplate_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
		}

		/// <summary>
		/// A shared stateless instance; MetaData and ReferenceMetaProviders are null for this
		/// message.
		/// </summary>
		public static readonly CheeseStorageSpotTemplate_Serializer Instance = new CheeseStorageSpotTemplate_Serializer();
		public static readonly Guid MetaId_Static = new Guid("9a22c5c4-075f-3930-b46d-1b4b2d2f2113");
		public static readonly byte[] MetaData_Static = null;
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
	}
}
