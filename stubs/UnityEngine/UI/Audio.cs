// Stand-in for UnityEngine.Audio: the namespace the game imports (it uses none of its members).
namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
