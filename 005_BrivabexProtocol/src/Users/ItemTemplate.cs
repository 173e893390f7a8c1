/*
 * Base item template keyed by a string Id. Validate requires a non-empty Id, and GetTypeString
 * returns the Id. Both are virtual, so subclasses can extend the check and replace the type
 * string.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Users
{
	/// <summary>
	/// 道具项模板
	/// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ItemTemplate : IConfigElement<string>
    {
		/// <summary>
		/// 标识ID
		/// </summary>
        [ProtoField(1)]
	    [FbField(1)]
        [XmlAttribute]
        public string Id {get;set;}

		/// <summary>
		/// 校验
		/// </summary>
        public virtual void Validate()
        {
            Id.ValidateNotEmpty("标识ID");
        }
		
		/// <summary>
		/// 返回类型字符串
		/// </summary>
        public virtual string GetTypeString()
        {
			// Only the base class returns the Id; subclasses override this with their own type
			// text.
			return Id;
        }
    }
}
