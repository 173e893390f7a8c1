/*
 * Root of the buff config, read from a Buffs XML element with one Buff child per template, and
 * also of its binary form. GetElements supplies the templates to the container.
 */
using ProtoSharp;
using System.Collections.Generic;
using System.Xml.Serialization;
using Brivabex.Protocol;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    [XmlRoot("Buffs")]
    public sealed class BuffTemplateList : DataConfigContainer<string, BuffTemplate>
    {
        [ProtoField(1)]
        [FbField(1)]
        [XmlElement("Buff")]
        public BuffTemplate[]
            Buffs;

        /// <summary>
        /// A null Buffs array yields an empty sequence rather than null.
        /// </summary>
        public override IEnumerable<BuffTemplate>
            GetElements()
        {
            if (Buffs != null)
                foreach (var b in Buffs)
                    yield return b;
        }
    }
}
