// DG.Tweening: a small working stand-in for the tween engine, written from the client's calls. A sequence
// holds nested tweens on one timeline (Append puts a tween after the others, Join beside the last one
// appended) and drives them itself; the nested tweens leave the frame loop's list.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        struct Entry
        {
            public float Start;
            public Tween Tween;
        }

        readonly List<Entry> m_entries = new List<Entry>();
        float m_lastStart;
        float m_lastTime;

        internal Sequence() : base(Ease.Linear) { }

        public Sequence Append(Tween tween)
        {
            m_lastStart = duration;
            return Add(duration, tween);
        }

        public Sequence Join(Tween tween) => Add(m_lastStart, tween);

        /// <summary>Adds a wait at the end.</summary>
        public Sequence AppendInterval(float interval)
        {
            m_lastStart = duration;
            duration += interval;
            return this;
        }

        Sequence Add(float start, Tween tween)
        {
            if (tween == null || !tween.active || tween.parent != null || tween == this)
                return this;
            tween.parent = this;
            tween.isPlaying = false;
            TweenManager.Remove(tween);
            m_entries.Add(new Entry { Start = start, Tween = tween });
            float end = start + tween.delay + tween.FullDuration;
            if (end > duration)
                duration = end;
            return this;
        }

        internal override void Apply(int loopIndex, float loopTime, bool backwards, bool callbacks)
        {
            // The sequence's own ease and yoyo bend its time; nested tweens then run at that time.
            float time = Factor(loopIndex, loopTime) * duration;
            backwards = time < m_lastTime;
            m_lastTime = time;
            if (!backwards)
            {
                for (int i = 0; i < m_entries.Count; i++)
                    Drive(m_entries[i], time, callbacks);
            }
            else
            {
                for (int i = m_entries.Count - 1; i >= 0; i--)
                    Drive(m_entries[i], time, callbacks);
            }
        }

        static void Drive(Entry entry, float time, bool callbacks)
        {
            var tween = entry.Tween;
            float local = time - entry.Start - tween.delay;
            if (local < 0f)
            {
                // Not reached yet: a tween that already ran goes back to its start; one that never ran waits,
                // so that it takes its start value only when the sequence reaches it.
                if (tween.startupDone && tween.elapsed > 0f)
                    tween.Goto(0f, false);
                return;
            }
            float full = tween.FullDuration;
            if (local > full)
                local = full;
            if (tween.startupDone && local == tween.elapsed && (tween.isComplete || local == 0f))
                return;
            tween.Goto(local, callbacks);
        }

        internal void KillNested()
        {
            foreach (var entry in m_entries)
            {
                entry.Tween.active = false;
                if (entry.Tween is Sequence nested)
                    nested.KillNested();
            }
        }
    }
}
