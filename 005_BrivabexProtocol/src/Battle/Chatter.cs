/*
 * Sends quick chat messages, checked on the server, with a per-character cooldown. A
 * QuickChatMessageCommand is validated on the server by CanSendQuickChatMessage. If it passes, the
 * server applies a QuickChatMessageCreatedEvent stamped with the time the cooldown ends. Applying
 * that event stores the end time in the snapshot and raises OnQuickChatMessage, and
 * CooldownProgress is derived from that stored time and the simulator clock.
 */
using System;
using System.Linq;
using Brivabex.Protocol.Battle;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class ChatterSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// Stays null until the first message, and is then kept even after the cooldown has passed.
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public uint? CooldownStopTime; // 冷却结束时间
    }

    [ProtoMessage]
    [FbMessage]
    public class QuickChatMessageCommand : Command.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public string Message; // 聊天内容
    }

    [ProtoMessage]
    [FbMessage]
    public class QuickChatMessageCreatedEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public string Message; // 聊天内容

        [ProtoField(2)]
        [FbField(2)]
        public uint CooldownStopTime; // 冷却结束时间
    }

    public sealed class Chatter : CharacterComponent
    {
        public delegate void ChatEventHandler(Chatter sender, string message);
        /// <summary>
        /// The empty delegate means the event always has a handler, so raising it needs no null
        /// check.
        /// </summary>
        public event ChatEventHandler OnQuickChatMessage = delegate { };

        protected override void OnInitialize()
        {
            base.OnInitialize();
            State = new ChatterSnapshot();
        }

        protected override void OnCommandReceived(Command.IArgs args)
        {
            base.OnCommandReceived(args);
            // Only the server validates commands; other sides learn about messages only through
            // the applied event.
            if (IsServer)
            {
                switch (args)
                {
                    case QuickChatMessageCommand c:
                        if (CanSendQuickChatMessage(c.Message))
                        {
                            ApplyEvent(new QuickChatMessageCreatedEvent
                            {
                                Message = c.Message,
                                CooldownStopTime = Simulator.Time + DataConfig.Battle.QuickChatCooldownDuration
                            });
                        }
                        break;
                }
            }
        }

        public bool CanSendQuickChatMessage(string message)
        {
            // CooldownProgress is null when no cooldown is running, so sending is allowed; it is 0
            // in the step of the last message, whose cooldown has just begun.
            if (CooldownProgress != null)
            {
                return false;
            }
            // The message must appear in one of the groups configured for this character's team
            // id. A team with no configuration can send nothing.
            var teamConfig = DataConfig.Battle.QuickChatMessageTeams.FirstOrDefault(t => t.Id == Team.TeamId);
            if (teamConfig == null)
            {
                return false;
            }
            foreach (var group in teamConfig.Groups)
            {
                if (group.Messages.Contains(message))
                {
                    return true;
                }
            }
            return false;
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            switch (args)
            {
                case QuickChatMessageCreatedEvent e:
                    {
                        // The stop time is written before the handlers run, so a handler that
                        // reads CooldownProgress already sees the new cooldown.
                        TheState.CooldownStopTime = e.CooldownStopTime;
                        OnQuickChatMessage(this, e.Message);
                    }
                    break;
            }
        }

        private ChatterSnapshot TheState { get => (ChatterSnapshot)State; }

        public float? CooldownProgress
        {
            get
            {
                if (TheState.CooldownStopTime == null || TheState.CooldownStopTime <= Simulator.Time)
                {
                    return null;
                }
                else
                {
                    // Example with a 3000 cooldown ending at 10000 and the time now 8500: 1 -
                    // 1500/3000 = 0.5. The progress rises toward 1, and from time 10000 on it is
                    // null.
                    return 1 - 1f * (TheState.CooldownStopTime.Value - Simulator.Time) / DataConfig.Battle.QuickChatCooldownDuration;
                }
            }
        }
    }
}
