/*
 * Event argument messages announcing gameplay phase changes, serialized with both ProtoSharp and
 * FastBuff. Most carry a UInt32 StopTime, and GameStartedEvent carries StartTime. PlayerReadyEvent
 * identifies the ready player by UInt64 UserId. WaitingCountdownStartedEvent and GameOverEvent
 * have no fields, so the event type alone carries the meaning.
 */
using System;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
  [ProtoMessage, FbMessage]
  public class CharacterChoosingStartedEvent : Event.IArgs
  {
    [ProtoField(1), FbField(1)]
    public UInt32 StopTime;
  }

  [ProtoMessage, FbMessage]
  public class ChooseCharacterCountdownStartedEvent : Event.IArgs
  {
    [ProtoField(1), FbField(1)]
    public UInt32 StopTime;
  }

  [ProtoMessage, FbMessage]
  public class WaitingPlayerReadyStartedEvent : Event.IArgs
  {
    [ProtoField(1), FbField(1)]
    public UInt32 StopTime;
  }

  [ProtoMessage, FbMessage]
  public class PlayerReadyEvent : Event.IArgs
  {
    [ProtoField(1), FbField(1)]
    public UInt64 UserId;
  }

  [ProtoMessage, FbMessage]
  public class WaitingCountdownStartedEvent : Event.IArgs
  {

  }

  [ProtoMessage, FbMessage]
  public class CountdownStartedEvent : Event.IArgs
  {
    [ProtoField(1), FbField(1)]
    public UInt32 StopTime;
  }

  [ProtoMessage, FbMessage]
  public class GameStartedEvent : Event.IArgs
  {
    [ProtoField(1), FbField(1)]
    public UInt32 StartTime;
  }

  [ProtoMessage, FbMessage]
  public class GameOverEvent : Event.IArgs
  {

  }
}
