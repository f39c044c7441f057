// Stand-in for the SteamManager script: Steam is always initialized here, and the component pumps Steam callbacks each frame.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized => SteamAPI.Init();

    protected virtual void Awake() => SteamAPI.Init();

    protected virtual void Update() => SteamAPI.RunCallbacks();
}
