/*
 * Message types used as ComponentSnapshot arguments, each marked for both ProtoSharp and FastBuff
 * serialization with matching field numbers. Five of them carry only a UInt32 StopTime.
 * WaitingPlayerReadySnapshot adds the ids of ready players, WaitingCountdownSnapshot has no
 * fields, and GameOverSnapshot carries ElapsedTime instead.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
  [ProtoMessage, FbMessage]
  public class WaitingPlayerConnectionSnapshot : ComponentSnapshot.IArgs
  {
    [ProtoField(1), FbField(1)]
    public UInt32 StopTime;
  }

  [ProtoMessage, FbMessage]
  public class ChoosingCharacterSnapshot : ComponentSnapshot.IArgs
  {
    [ProtoField(1), FbField(1)]
    public UInt32 StopTime;
  }

  [ProtoMessage, FbMessage]
  public class ChoosingCharacterCountdownSnapshot : ComponentSnapshot.IArgs
  {
    [ProtoField(1), FbField(1)]
    public UInt32 StopTime;
  }

  [ProtoMessage, FbMessage]
  public class WaitingPlayerReadySnapshot : ComponentSnapshot.IArgs
  {
    [ProtoField(1), FbField(1)]
    public UInt32 StopTime;

    /// <summary>
    /// Starts as an empty list, so a snapshot with nobody ready has a list rather than null.
    /// </summary>
    [ProtoField(2, Rule = ProtoFieldRule.Array), FbField(2, Rule = FbFieldRule.Array)]
    public List<UInt64> ReadyPlayers = new List<UInt64>();
  }

  /// <summary>
  /// Carries no fields; the message type by itself is the whole payload.
  /// </summary>
  [ProtoMessage, FbMessage]
  public class WaitingCountdownSnapshot : ComponentSnapshot.IArgs
  {

  }

  [ProtoMessage, FbMessage]
  public class CountdownSnapshot : ComponentSnapshot.IArgs
  {
    [ProtoField(1), FbField(1)]
    public UInt32 StopTime;
  }

  [ProtoMessage, FbMessage]
  public class RunningSnapshot : ComponentSnapshot.IArgs
  {
    [ProtoField(1), FbField(1)]
    public UInt32 StopTime;
  }

  [ProtoMessage, FbMessage]
  public class GameOverSnapshot : ComponentSnapshot.IArgs
  {
    [ProtoField(1), FbField(1)]
    public UInt32 ElapsedTime;
  }
}
