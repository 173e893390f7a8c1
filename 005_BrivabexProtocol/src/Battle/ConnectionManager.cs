/*
 * Keeps one player's connection state as a small state machine: Connecting, then Connected, then
 * back and forth between Connected and Disconnected. The current state is the type of the snapshot
 * object. On the server, connect and disconnect commands become events only when they fit the
 * current state. Applying an event swaps the snapshot and raises OnConnected or OnDisconnected,
 * which CharacterManager uses to switch character AI.
 */
using System;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class ConnectingSnapshot : ComponentSnapshot.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class ConnectedSnapshot : ComponentSnapshot.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class DisconnectedSnapshot : ComponentSnapshot.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class PlayerConnectCommand : Command.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class PlayerDisconnectCommand : Command.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class PlayerConnectedEvent : Event.IArgs
    {
    }

    [ProtoMessage]
    [FbMessage]
    public class PlayerDisconnectedEvent : Event.IArgs
    {
    }

    public sealed class ConnectionManager : PlayerComponent
    {
        public event ConnectionChangedEventHandler OnConnected;
        public event ConnectionChangedEventHandler OnDisconnected;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            State = new ConnectingSnapshot();
        }
        
        protected override void OnStart()
        {
            base.OnStart();
            // In a standalone simulator no connect command arrives, so the local player is marked
            // connected at start.
            if (Simulator is StandaloneSimulator && IsLocalPlayer)
                ApplyEvent(new PlayerConnectedEvent());
        }

        protected override void OnCommandReceived(Command.IArgs args)
        {
            base.OnCommandReceived(args);

            if (IsServer)
            {
                // Connect is accepted only from Connecting or Disconnected, and disconnect only
                // from Connected. Repeated commands are ignored, so each event fires once per real
                // transition.
                switch (State)
                {
                    case ConnectingSnapshot _:
                    case DisconnectedSnapshot _:
                        switch (args)
                        {
                            case PlayerConnectCommand _:
                                ApplyEvent(new PlayerConnectedEvent());
                                break;
                        }

                        break;
                    
                    case ConnectedSnapshot _:
                        switch (args)
                        {
                            case PlayerDisconnectCommand _:
                                ApplyEvent(new PlayerDisconnectedEvent());
                                break;
                        }

                        break;
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (args)
            {
                case PlayerConnectedEvent _:
                    // The state changes before the handlers run, so IsConnected already reports
                    // the new state inside them.
                    State = new ConnectedSnapshot();
                    OnConnected?.Invoke(this);
                    break;
                
                case PlayerDisconnectedEvent _:
                    State = new DisconnectedSnapshot();
                    OnDisconnected?.Invoke(this);
                    break;
                
                default:
                    // Any other event type throws.
                    throw new NotSupportedException();
            }
        }

        public bool IsConnected => State is ConnectedSnapshot;

        public delegate void ConnectionChangedEventHandler(ConnectionManager sender);
    }
}
