// Stand-in for the FMOD Unity integration (FMODUnity): instance and bus factory, one-shots that play nothing.
using System;
using UnityEngine;

namespace FMODUnity
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EventRefAttribute : Attribute { }

    public static class RuntimeManager
    {
        public static FMOD.Studio.System StudioSystem => default;

        public static FMOD.Studio.EventInstance CreateInstance(string path) => new FMOD.Studio.EventInstance(path);

        public static FMOD.Studio.Bus GetBus(string path) => new FMOD.Studio.Bus(path);

        /// <summary>
        /// Plays nothing here; FMODUnity creates, starts and releases an instance.
        /// </summary>
        public static void PlayOneShot(string path) { }

        public static void PlayOneShotAttached(string path, GameObject gameObject) { }

        public static void LoadBank(string bankName, bool loadSamples = false) { }

        public static bool AnySampleDataLoading() => false;
    }

    public static class RuntimeUtils
    {
        static FMOD.VECTOR V(Vector3 v) => new FMOD.VECTOR { x = v.x, y = v.y, z = v.z };

        public static FMOD.ATTRIBUTES_3D To3DAttributes(GameObject go)
        {
            Transform t = go.transform;
            return new FMOD.ATTRIBUTES_3D { position = V(t.position), forward = V(t.forward), up = V(t.up) };
        }
    }
}
