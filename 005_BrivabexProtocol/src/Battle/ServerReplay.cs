/*
 * Records a server-side battle replay: the scene settings, the random seed and a time-ordered list
 * of frames, each holding events, command frames and sync snapshots. EnsureFrame appends or reuses
 * frames so callers can add data for a given time.
 */
using ProtoSharp;
using FastBuff;
using System;
using System.Collections.Generic;

namespace Brivabex.Protocol.Battle
{
	[ProtoMessage, FbMessage]
	public class ServerReplay
	{
		[ProtoField(1), FbField(1)] public string FileName;
		// 游戏场景设定（地图场景等）
		[ProtoField(2), FbField(2)] public BattleSceneSettings SceneSettings;
		// 随机数生成器种子。
		[ProtoField(4), FbField(4)] public int RandomSeed;
		// 通信数据帧。
		[ProtoField(3), FbField(3)] public List<Frame> Frames = new List<Frame>();

		/// <summary>
		/// Only the last frame is compared. An equal time reuses it, a later time appends, and an
		/// earlier time throws; with frames at 10 and 20, time 20 returns the last frame, 25
		/// appends and 15 throws.
		/// </summary>
		public Frame EnsureFrame(uint time)
		{
			if (Frames.Count > 0)
			{
				var last = Frames[Frames.Count - 1];
				if (last.Time > time) { throw new ArgumentOutOfRangeException(nameof(time)); }
				if (last.Time == time) return last;
			}
			Frame frame = new Frame() { Time = time };
			Frames.Add(frame);
			return frame;
		}

		[ProtoMessage, FbMessage]
		public class Frame
		{
			[ProtoField(1), FbField(1)] public uint Time;
			[ProtoField(2, Rule = ProtoFieldRule.None), FbField(2, Rule = FbFieldRule.Optional)] public List<Event> Events;
			[ProtoField(3, Rule = ProtoFieldRule.None), FbField(3, Rule = FbFieldRule.Optional)] public List<CommandFrame> CommandFrames;
			[ProtoField(4, Rule = ProtoFieldRule.None), FbField(4, Rule = FbFieldRule.Optional)] public FullSyncFrame FullSyncFrame;
			[ProtoField(5, Rule = ProtoFieldRule.None), FbField(5, Rule = FbFieldRule.Optional)] public DeltaSyncFrame DeltaSyncFrame;

			public void AddEvent(Event e)
			{
				Events = Events ?? new List<Event>();
				Events.Add(e);
			}

			public void AddCommandFrame(CommandFrame f)
			{
				CommandFrames = CommandFrames ?? new List<CommandFrame>();
				CommandFrames.Add(f);
			}
		}
	}
}
