/*
 * Defines the object storage settings. ObjectConfig holds the upload limits for one kind of
 * object, ImageStyle holds one thumbnail size, and IconConfig combines the two for icons. Every
 * class can be read from XML attributes and elements and is marked for the Proto and Fb
 * serializers. ObjectStorageConfig.Validate checks that Icon is set and then calls Icon.Validate,
 * whose override checks the inherited limits before the thumbnail list. GetThumbnailCdnUrl joins
 * the global CDN base URL with the directory and a style to form a file address.
 */
using System;
using System.Xml.Serialization;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;

namespace Brivabex.Protocol.ObjectStorage
{
	/// <summary>
	/// 对象存储配置：上传限制、缩略图规格和 CDN 地址
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class ObjectStorageConfig : IConfg
	{
		/// <summary>
		/// 缩略图规格
		/// </summary>
		[ProtoMessage]
		[FbMessage]
		public class ImageStyle : IConfg
		{
			[XmlAttribute]
			[ProtoField(1)]
			[FbField(1)]
			public string Id;

			[XmlAttribute]
			[ProtoField(2)]
			[FbField(2)]
			public int Width;

			[XmlAttribute]
			[ProtoField(3)]
			[FbField(3)]
			public int Height;

			[XmlAttribute]
			[ProtoField(4)]
			[FbField(4)]
			public string Format;

			public void Validate()
			{
				Id.ValidateNotEmpty("缩略图ID");
				Width.ValidateGreaterThanZero("缩略图宽度");
				Height.ValidateGreaterThanZero("缩略图高度");
				Format.ValidateNotEmpty("缩略图格式");
			}
		}

		/// <summary>
		/// 一类对象的上传限制
		/// </summary>
		[ProtoMessage]
		[FbMessage]
		public class ObjectConfig : IConfg
		{
			[XmlAttribute]
			[ProtoField(1)]
			[FbField(1)]
			public uint MaxProcessors;

			[XmlAttribute]
			[ProtoField(2)]
			[FbField(2)]
			public uint MaxFileBytes;

			[XmlAttribute]
			[ProtoField(3)]
			[FbField(3)]
			public uint MaxChunkBytes;

			[XmlAttribute]
			[ProtoField(4)]
			[FbField(4)]
			public string Directory;

			/// <summary>
			/// 上传超时（秒）
			/// </summary>
			[XmlAttribute]
			[ProtoField(5)]
			[FbField(5)]
			public uint UploadTimeout;

			public virtual void Validate()
			{
				MaxProcessors.ValidateNotZero("处理器数量");
				MaxFileBytes.ValidateNotZero("文件大小上限");
				MaxChunkBytes.ValidateNotZero("分块大小上限");
				Directory.ValidateNotEmpty("目录");
				UploadTimeout.ValidateNotZero("上传超时");
			}
		}

		/// <summary>
		/// 头像：上传限制和缩略图规格
		/// </summary>
		[ProtoMessage]
		[FbMessage]
		public class IconConfig : ObjectConfig
		{
			/// <summary>
			/// Each array item is read from and written to its own ThumbnailStyle XML element,
			/// while the scalar settings are attributes.
			/// </summary>
			[XmlElement("ThumbnailStyle")]
			[ProtoField(1)]
			[FbField(1)]
			public ImageStyle[] ThumbnailStyles;

			public override void Validate()
			{
				// The inherited limits are checked before the thumbnail list.
				base.Validate();
				ThumbnailStyles.ValidateNotEmpty("缩略图");
			}

			/// <summary>
			/// The CDN address of one thumbnail: base url, directory, object id and style, e.g.
			/// http://127.0.0.1/cdn/icons/42_small.png.
			/// </summary>
			public string GetThumbnailCdnUrl(ulong id, ImageStyle style)
			{
				return string.Format("{0}/{1}/{2}_{3}.{4}", DataConfig.User.ObjectStorage.CdnBaseUrl.TrimEnd('/'), Directory, id, style.Id, style.Format);
			}
		}

		/// <summary>
		/// Has no XmlAttribute, so XML serialization treats this nested object as a child element.
		/// </summary>
		[ProtoField(1)]
		[FbField(1)]
		public IconConfig Icon;

		/// <summary>
		/// The client sets this from LoginUserAck.DevCdnAddress after login.
		/// </summary>
		[XmlAttribute]
		[ProtoField(2, Rule = ProtoFieldRule.Optional)]
		[FbField(2, Rule = FbFieldRule.Optional)]
		public string CdnBaseUrl;

		public void Validate()
		{
			Icon.ValidateNotNull("头像");
			Icon.Validate();
		}
	}
}
