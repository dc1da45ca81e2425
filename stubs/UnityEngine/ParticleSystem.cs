// Stand-in for Unity's ParticleSystem: no particles, only the play state. A system plays for
// main.duration seconds of game time (default 1 s) after Play (or, with playOnAwake, from the first
// time it is asked while active), then it is stopped and no longer alive unless main.loop is set.
// While its object is inactive it is stopped.
// Simulate(t) advances the clock by t and pauses it, as in Unity.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);

        enum State { Stopped, Playing, Paused }
        State state = State.Stopped;
        bool controlled;    // Play/Stop/Simulate called at least once
        float elapsed;      // time played before the current run
        float runStart;     // Time.time when the current run started (Playing)

        public MainModule main => new MainModule(this);

        float Elapsed => elapsed + (state == State.Playing ? Time.time - runStart : 0f);

        void Refresh()
        {
            if (gameObject == null || !gameObject.activeInHierarchy)
            {   // an inactive system is stopped and plays on awake again when reactivated
                state = State.Stopped; elapsed = 0f; controlled = false;
                return;
            }
            if (!controlled && m_PlayOnAwake) { controlled = true; Play(); }
            if (state != State.Stopped && !m_Loop && Elapsed >= m_Duration) { state = State.Stopped; elapsed = 0f; }
        }

        public bool isPlaying { get { Refresh(); return state == State.Playing; } }
        public bool isPaused { get { Refresh(); return state == State.Paused; } }
        public bool isStopped { get { Refresh(); return state == State.Stopped; } }
        public float time => Elapsed;

        public bool IsAlive() => IsAlive(true);
        public bool IsAlive(bool withChildren) { Refresh(); return state != State.Stopped; }

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            controlled = true;
            if (state == State.Stopped) elapsed = 0f;
            else if (state == State.Playing) return;
            state = State.Playing;
            runStart = Time.time;
        }

        public void Pause() => Pause(true);
        public void Pause(bool withChildren)
        {
            controlled = true;
            if (state != State.Playing) return;
            elapsed = Elapsed;
            state = State.Paused;
        }

        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            controlled = true;
            state = State.Stopped;
            elapsed = 0f;
        }

        public void Clear(bool withChildren = true) { }

        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            controlled = true;
            float before = restart ? 0f : Elapsed;
            elapsed = before + t;
            state = State.Paused;
            if (!m_Loop && elapsed >= m_Duration) { state = State.Stopped; elapsed = 0f; }
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.m_Duration; set => ps.m_Duration = value; }
            public bool loop { get => ps.m_Loop; set => ps.m_Loop = value; }
            public bool playOnAwake { get => ps.m_PlayOnAwake; set => ps.m_PlayOnAwake = value; }
            public MinMaxGradient startColor { get => ps.m_StartColor; set => ps.m_StartColor = value; }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
