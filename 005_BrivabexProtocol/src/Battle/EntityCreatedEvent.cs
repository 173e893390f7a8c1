/*
 * Announces a newly created battle entity, carrying its id and its settings in one of several
 * typed optional fields, so each kind serializes under its own tag. EntitySettings maps these
 * fields to and from a single settings value.
 */
using ProtoSharp;
using FastBuff;
using System;

namespace Brivabex.Protocol.Battle
{
	[ProtoMessage, FbMessage]
	public class EntityCreatedEvent : Event.IArgs
	{
		[ProtoField(1), FbField(1)] public uint EntityId;
		[ProtoField(2, Rule = ProtoFieldRule.None), FbField(2, Rule = FbFieldRule.Optional)] public GameManagerSettings GameManager;
		[ProtoField(3, Rule = ProtoFieldRule.None), FbField(3, Rule = FbFieldRule.Optional)] public SceneElementSettings SceneElement;
		[ProtoField(4, Rule = ProtoFieldRule.None), FbField(4, Rule = FbFieldRule.Optional)] public CharacterSettings Character;
		[ProtoField(5, Rule = ProtoFieldRule.None), FbField(5, Rule = FbFieldRule.Optional)] public PlayerSettings Player;
		[ProtoField(6, Rule = ProtoFieldRule.None), FbField(6, Rule = FbFieldRule.Optional)] public ItemSettings Item;

		public SimulatorObject.ISettings EntitySettings
		{
			get
			{
				// Fields are checked in a fixed order, so if several are set, the earliest one
				// wins.
				if (GameManager != null) return GameManager;
				if (SceneElement != null) return SceneElement;
				if (Character != null) return Character;
				if (Player != null) return Player;
				if (Item != null) return Item;
				return null;
			}
			set
			{
				// Only the field matching the runtime type is written, and the others are left as
				// they are. A null value matches no case and throws.
				switch (value)
				{
					case GameManagerSettings x: GameManager = x; break;
					case SceneElementSettings x: SceneElement = x; break;
					case CharacterSettings x: Character = x; break;
					case PlayerSettings x: Player = x; break;
					case ItemSettings x: Item = x; break;
					default: throw new NotSupportedException();
				}
			}
		}
	}
}
