/*
 * Identifies a lobby team by its LobbyType and numeric Id. ToString writes a dash-separated text
 * form that Parse reads back, and equality compares both fields.
 */
using System;
using ProtoSharp;
using static Brivabex.Protocol.DataConfig;
using FastBuff;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.Lobbies;

namespace Brivabex.Protocol.LobbyTeams
{
	/// <summary>
	/// 战队标识
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class LobbyTeamUid : IEquatable<LobbyTeamUid>
	{
		public LobbyTeamUid(LobbyType type, ulong id)
		{
			Type = type;
			Id = id;
		}

		public LobbyTeamUid()
		{
		}

		[ProtoField(1)]
		[FbField(1)]
		public LobbyType Type;

		[ProtoField(4)]
		[FbField(4)]
		public ulong Id;

		public override string ToString()
		{
			return string.Format("LobbyTeam-{0}-{1}", Type, Id);
		}

		/// <summary>
		/// Splits on '-' and requires exactly three parts. The first part is ignored, the second is
		/// parsed as a LobbyType name or number, and the third is parsed as a ulong. For a type
		/// named T, "LobbyTeam-T-42" gives Id 42, while any extra dash fails.
		/// </summary>
		public static LobbyTeamUid Parse(string value)
		{
			var parts = value.Split('-');
			if (parts.Length != 3) throw new ArgumentException("Illegal LobbyTeamUid");
			return new LobbyTeamUid(
				(LobbyType)Enum.Parse(typeof(LobbyType), parts[1]),
				ulong.Parse(parts[2]));
		}

		public bool Equals(LobbyTeamUid other)
		{
			// The `other != null` test uses the overloaded operator, which returns false for null,
			// so a null argument yields false.
			return other != null && Type == other.Type && Id == other.Id;
		}

		public override bool Equals(object obj)
		{
			if (obj is LobbyTeamUid) return Equals((LobbyTeamUid)obj);
			return false;
		}

		public override int GetHashCode()
		{
			return Type.GetHashCode() ^ Id.GetHashCode();
		}

		public static bool operator ==(LobbyTeamUid x, LobbyTeamUid y)
		{
			if ((object)x == null && (object)y == null) return true;
			return (object)x != null && x.Equals(y);
		}

		public static bool operator !=(LobbyTeamUid x, LobbyTeamUid y)
		{
			if ((object)x == null && (object)y == null) return false;
			return (object)x == null || !x.Equals(y);
		}
	}
}
