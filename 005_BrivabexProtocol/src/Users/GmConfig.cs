/*
 * Holds three reload intervals in minutes, for announcements, user restrictions and server
 * restrictions, serialized by field number in each format. Each defaults to zero unless set.
 */
using ProtoSharp;
using System.Xml.Serialization;

namespace Brivabex.Protocol.Users
{
    [ProtoMessage]
    [FastBuff.FbMessage]
    public sealed class GmConfig
    {
        [ProtoField(1)]
        [FastBuff.FbField(1)]
        [XmlAttribute]
        public uint ReloadAnnouncementIntervalMinutes;

        [ProtoField(2)]
        [FastBuff.FbField(2)]
        [XmlAttribute]
        public uint ReloadUserRestrictionIntervalMinutes;

        [ProtoField(3)]
        [FastBuff.FbField(3)]
        [XmlAttribute]
        public uint ReloadServerRestrictionIntervalMinutes;
    }
}
