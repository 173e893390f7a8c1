// gcloud_voice: a plain stand-in for the team-voice SDK, written from the client's calls. No voice server is
// reached and no microphone or speaker is opened: joining and quitting a room succeed locally, and their
// completions are handed to the subscribed events from Poll(), as the client expects.
using System.Collections.Generic;

namespace gcloud_voice
{
    public enum GCloudVoiceMode
    {
        RealTime = 0,
    }

    public static class GCloudVoice
    {
        static IGCloudVoice s_engine;

        public static IGCloudVoice GetEngine() => s_engine ?? (s_engine = new LocalVoiceEngine());
    }

    public abstract class IGCloudVoice
    {
        public enum GCloudVoiceCompleteCode
        {
            GV_ON_JOINROOM_SUCC = 1,
            GV_ON_QUITROOM_SUCC = 6,
        }

        public delegate void JoinRoomCompleteHandler(GCloudVoiceCompleteCode code, string roomName, int memberID);
        public delegate void QuitRoomCompleteHandler(GCloudVoiceCompleteCode code, string roomName, int memberID);
        public delegate void StatusUpdateHandler(GCloudVoiceCompleteCode status, string roomName, int memberID);

        public abstract event JoinRoomCompleteHandler OnJoinRoomComplete;
        public abstract event QuitRoomCompleteHandler OnQuitRoomComplete;
        public abstract event StatusUpdateHandler OnStatusUpdate;

        public abstract int SetAppInfo(string appID, string appKey, string openID);
        public abstract int SetServerInfo(string url);
        public abstract int Init();
        public abstract int SetMode(GCloudVoiceMode mode);
        public abstract int SetBitRate(int bitrate);
        public abstract int EnableLog(bool enable);
        public abstract int JoinTeamRoom(string roomName, int msTimeout);
        public abstract int QuitRoom(string roomName, int msTimeout);
        public abstract int OpenMic();
        public abstract int CloseMic();
        public abstract int OpenSpeaker();
        public abstract int CloseSpeaker();
        public abstract int Poll();
        public abstract int Pause();
        public abstract int Resume();
    }

    /// <summary>Keeps the room state in memory; completions wait in a queue until the next Poll.</summary>
    sealed class LocalVoiceEngine : IGCloudVoice
    {
        const int Ok = 0;
        const int NotInitialized = 1;

        readonly Queue<System.Action> m_pending = new Queue<System.Action>();
        readonly HashSet<string> m_rooms = new HashSet<string>();
        bool m_initialized;
        bool m_log;

        public override event JoinRoomCompleteHandler OnJoinRoomComplete;
        public override event QuitRoomCompleteHandler OnQuitRoomComplete;
        /// <summary>
        /// This stub never raises OnStatusUpdate, so status changes such as losing a room
        /// connection never reach subscribers, as they do with the real SDK.
        /// </summary>
        public override event StatusUpdateHandler OnStatusUpdate;

        public bool MicOpen { get; private set; }
        public bool SpeakerOpen { get; private set; }
        public bool Paused { get; private set; }

        public override int SetAppInfo(string appID, string appKey, string openID) => Ok;
        public override int SetServerInfo(string url) => Ok;
        public override int Init() { m_initialized = true; return Ok; }
        public override int SetMode(GCloudVoiceMode mode) => m_initialized ? Ok : NotInitialized;
        public override int SetBitRate(int bitrate) => m_initialized ? Ok : NotInitialized;
        public override int EnableLog(bool enable) { m_log = enable; return Ok; }

        public override int JoinTeamRoom(string roomName, int msTimeout)
        {
            if (!m_initialized)
                return NotInitialized;
            m_pending.Enqueue(() =>
            {
                m_rooms.Add(roomName);
                // Every join completion here reports member ID 0, where the real SDK passes the ID
                // the voice server assigned to this member.
                OnJoinRoomComplete?.Invoke(GCloudVoiceCompleteCode.GV_ON_JOINROOM_SUCC, roomName, 0);
            });
            return Ok;
        }

        public override int QuitRoom(string roomName, int msTimeout)
        {
            if (!m_initialized)
                return NotInitialized;
            m_pending.Enqueue(() =>
            {
                m_rooms.Remove(roomName);
                MicOpen = SpeakerOpen = false;
                OnQuitRoomComplete?.Invoke(GCloudVoiceCompleteCode.GV_ON_QUITROOM_SUCC, roomName, 0);
            });
            return Ok;
        }

        public override int OpenMic() { MicOpen = true; return Ok; }
        public override int CloseMic() { MicOpen = false; return Ok; }
        public override int OpenSpeaker() { SpeakerOpen = true; return Ok; }
        public override int CloseSpeaker() { SpeakerOpen = false; return Ok; }
        public override int Pause() { Paused = true; return Ok; }
        public override int Resume() { Paused = false; return Ok; }

        public override int Poll()
        {
            // Callbacks queued while these run wait for the next Poll.
            for (int n = m_pending.Count; n > 0; --n)
                m_pending.Dequeue()();
            return Ok;
        }
    }
}
