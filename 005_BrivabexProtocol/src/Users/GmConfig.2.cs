/*
 * Holds three reload intervals in minutes, each defaulting to 5, carried through protobuf,
 * FastBuff and XML attributes. Its Validate passes each interval to ValidateNotZero with a label
 * naming that interval.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Users
{
	/// <summary>
	/// GM配置信息
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public sealed class GmConfig:IConfg
	{
		/// <summary>
		/// 重新载入公共信息的间隔时间（分钟）
		/// </summary>
		[ProtoField(1)]
		[FbField(1)]
		[XmlAttribute]
		public uint ReloadAnnouncementIntervalMinutes = 5;

		/// <summary>
		/// 重新载入用户限制信息的间隔时间（分钟）
		/// </summary>
		[ProtoField(2)]
		[FbField(2)]
		[XmlAttribute]
		public uint ReloadUserRestrictionIntervalMinutes = 5;

		/// <summary>
		/// 重新载入登录限制信息的间隔时间（分钟）
		/// </summary>
		[ProtoField(3)]
		[FbField(3)]
		[XmlAttribute]
		public uint ReloadServerRestrictionIntervalMinutes = 5;

		/// <summary>
		/// This is an explicit IConfg implementation, so it can only be called through an IConfg
		/// reference and not directly on a GmConfig variable.
		/// </summary>
		void IConfg.Validate()
		{
			ReloadAnnouncementIntervalMinutes.ValidateNotZero("加载公共间隔时间（分钟）");
			ReloadUserRestrictionIntervalMinutes.ValidateNotZero("加载用户限制时间（分钟）");
			ReloadServerRestrictionIntervalMinutes.ValidateNotZero("加载登录限制时间（分钟）");
		}
	}
}
