// Stand-in for the FMOD Studio API (FMOD, FMOD.Studio): event instances and buses keep their state; no sound is made.
using System.Collections.Generic;

namespace FMOD
{
    public enum RESULT { OK = 0, ERR_INVALID_HANDLE }

    public struct VECTOR { public float x, y, z; }

    public struct ATTRIBUTES_3D { public VECTOR position, forward, up; }
}

namespace FMOD.Studio
{
    public enum PLAYBACK_STATE { PLAYING, SUSTAINING, STOPPED }

    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    // The state behind an EventInstance handle. The timeline (ms) runs with UnityEngine.Time.time while playing.
    internal sealed class EventState
    {
        internal static readonly HashSet<EventState> Playing = new HashSet<EventState>();
        internal string path;
        internal bool playing, released, freed;
        internal int basePos, pendingPos;
        internal float startTime;
        internal ATTRIBUTES_3D attributes;

        internal static float Now => UnityEngine.Time.time;
        internal int Position => playing ? basePos + (int)((Now - startTime) * 1000f) : pendingPos;

        internal void Stop()
        {
            playing = false;
            basePos = 0;
            pendingPos = 0;
            Playing.Remove(this);
            if (released) freed = true;
        }
    }

    public struct EventInstance
    {
        internal EventState s;

        internal EventInstance(string path)
        {
            s = new EventState { path = path };
        }

        public bool isValid() => s != null && !s.freed;

        public RESULT start()
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            s.basePos = s.pendingPos;
            s.pendingPos = 0;
            s.startTime = EventState.Now;
            s.playing = true;
            EventState.Playing.Add(s);
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            s.Stop();
            return RESULT.OK;
        }

        // A released instance lives on until it stops.
        public RESULT release()
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            s.released = true;
            if (!s.playing) s.freed = true;
            return RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            state = isValid() && s.playing ? PLAYBACK_STATE.PLAYING : PLAYBACK_STATE.STOPPED;
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT getTimelinePosition(out int position)
        {
            position = isValid() ? s.Position : 0;
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT setTimelinePosition(int position)
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            if (s.playing)
            {
                s.basePos = position;
                s.startTime = EventState.Now;
            }
            else
            {
                s.pendingPos = position;
            }
            return RESULT.OK;
        }

        public RESULT set3DAttributes(FMOD.ATTRIBUTES_3D attributes)
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            s.attributes = attributes;
            return RESULT.OK;
        }
    }

    // A bus handle; the volume is kept per path, so every handle to one path shares it.
    public struct Bus
    {
        static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();
        internal string path;

        internal Bus(string path)
        {
            this.path = path;
        }

        public RESULT setVolume(float volume)
        {
            if (path == null) return RESULT.ERR_INVALID_HANDLE;
            volumes[path] = volume;
            return RESULT.OK;
        }

        public RESULT getVolume(out float volume)
        {
            volume = path != null && volumes.TryGetValue(path, out float v) ? v : 1f;
            return path == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }

        // Event-to-bus routing lives in the FMOD project, which is not here: the master bus ("bus:/")
        // stops every playing instance, other buses stop none.
        public RESULT stopAllEvents(STOP_MODE mode)
        {
            if (path == null) return RESULT.ERR_INVALID_HANDLE;
            if (path == "bus:/")
            {
                foreach (var e in new List<EventState>(EventState.Playing)) e.Stop();
            }
            return RESULT.OK;
        }
    }

    // The Studio system; only global parameters are kept.
    public struct System
    {
        static readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public RESULT setParameterByName(string name, float value)
        {
            parameters[name] = value;
            return RESULT.OK;
        }
    }
}
