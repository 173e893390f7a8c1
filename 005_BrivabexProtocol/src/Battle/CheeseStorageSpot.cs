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
		[XmlAttribute, ProtoField(1), FbField(1)]
		public float TriggerSize  = 0.1f;

		[XmlAttribute, ProtoField(2), FbField(2)]
		public BattleTeamId OwnerTeamId;

		public override void Validate()
		{
			base.Validate();
			ValidateColliderExists();
			// The owner team must be a defined team id, because IsOwnerTeam compares against it.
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
			// The trigger adds 2 × TriggerSize to the collider size, which keeps the same center.
			// For example, 0.1 adds 0.2.
			var collder  = (BoxColliderTemplate)Template.CreateCollider();  // Use a larger trigger for transporting the entity more easily.
			Trigger      = Entity.AddComponent<BoxCollider>(new BoxColliderSettings()
			{
				Center  = collder.Offset,
				Size    = collder.Size + new Vector2D(Template.TriggerSize * 2),
				LayerId = 15,
			});
		}

		protected override void OnStart()
		{
			base.OnStart();
			// Touches are reported only on the client. The server never subscribes.
			if(IsClient)
			{
				Trigger.OnCollisionEnter += Client_OnCollisionEnter;
			}
		}

		protected override void OnDestroy()
		{
			// Unsubscribing mirrors the client-only subscription in OnStart.
			if(IsClient)
			{
				Trigger.OnCollisionEnter -= Client_OnCollisionEnter;
			}
			base.OnDestroy();
		}

		private void Client_OnCollisionEnter(Collider collider)
		{
			if(collider.IsCharacterCollider(out var character))
			{
				OnCheeseStorageSpotTouched?.Invoke(this, character);
			}
		}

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
}
