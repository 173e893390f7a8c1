/*
 * Holds the player's profile, level, currencies, sign-in record and icon, kept by UserSnapshot
 * under tag 11.
 */
using ProtoSharp;
using System.Collections.Generic;
using FastBuff;
using Brivabex.Protocol.Utils;
namespace Brivabex.Protocol.Messages
{
	[ProtoMessage, FbMessage]
	public class PlayerSnapshot : Brivabex.Protocol.Messages.UserSnapshot.GameplaySnapshot
	{
		[ProtoField(1, Rule = ProtoFieldRule.None), FbField(1, Rule = FbFieldRule.None)]
		public string DisplayName;
		/// <summary>
		/// A new snapshot starts at level 1, while Exp starts at 0.
		/// </summary>
		[ProtoField(2), FbField(2)]
		public uint Level = 1u;
		[ProtoField(3), FbField(3)]
		public uint Exp;
		/// <summary>
		/// Gold and Diamonds are created with the snapshot, so they are non-null until something
		/// replaces them.
		/// </summary>
		[ProtoField(4), FbField(4)]
		public Brivabex.Protocol.Utils.CurrencyPropertyProps Gold = new Brivabex.Protocol.Utils.CurrencyPropertyProps();
		[ProtoField(5), FbField(5)]
		public Brivabex.Protocol.Utils.CurrencyPropertyProps Diamonds = new Brivabex.Protocol.Utils.CurrencyPropertyProps();
		/// <summary>
		/// Tags 6, 7 and 11 are not used in this type.
		/// </summary>
		[ProtoField(8, Rule = ProtoFieldRule.None), FbField(8, Rule = FbFieldRule.None)]
		public string Signature;
		/// <summary>
		/// Gender is set to None explicitly, not left to the enum's default.
		/// </summary>
		[ProtoField(9), FbField(9)]
		public Brivabex.Protocol.Messages.Gender Gender = Brivabex.Protocol.Messages.Gender.None;
		[ProtoField(10, Rule = ProtoFieldRule.None), FbField(10, Rule = FbFieldRule.None)]
		public string Location;
		/// <summary>
		/// SignInTimes has no initializer and is null until assigned, unlike the currency and icon
		/// fields.
		/// </summary>
		[ProtoField(12, Rule = ProtoFieldRule.None), FbField(12, Rule = FbFieldRule.None)]
		public List<long> SignInTimes;
		[ProtoField(13), FbField(13)]
		public uint ContinuousSignCount;
		/// <summary>
		/// PlayerIcon starts as an empty PlayerIcon, not as null.
		/// </summary>
		[ProtoField(14), FbField(14)]
		public Brivabex.Protocol.Messages.PlayerIcon PlayerIcon = new Brivabex.Protocol.Messages.PlayerIcon();
	}
}
