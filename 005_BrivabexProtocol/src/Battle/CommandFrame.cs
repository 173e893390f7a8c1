/*
 * Carries an ordered batch of commands as a serializable message. AddCommand appends in call
 * order. Meta hands the message base the static s_metaInfo, which stays null until something
 * outside this class assigns it.
 */
using System.Collections.Generic;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 命令列表。
    /// </summary>
    [ProtoMessage, FbMessage]
    public sealed class CommandFrame : Dvm.Message
    {
        /// <summary>
        /// 命令。
        /// </summary>
        [ProtoField(1), FbField(1)]
        public List<Command> Commands = new List<Command>();

        /// <summary>
        /// 追加命令。
        /// </summary>
        /// <param name="command">命令。</param>
        public void AddCommand(Command command)
        {
            Commands.Add(command);
        }

        /// <summary>
        /// 元数据信息。
        /// </summary>
        public static MetaInfo s_metaInfo = null;

        protected override MetaInfo Meta
        {
            get { return s_metaInfo; }
        }
    }
}
