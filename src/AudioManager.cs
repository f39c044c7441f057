/*
 * Plays FMOD one-shot sound events for a win, a loss and a check, each attached to the given
 * GameObject so the sound follows it; Start resets a saved main-theme flag to 0.
 */
using FMODUnity;
using TMPro;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public GameObject player1;
    public GameObject player2;

    void Start()
    {
        PlayerPrefs.SetInt("MainThemePlaying", 0);
    }

    public void WinSfx(GameObject player)
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Win", player);
    }

    public void LooseSfx(GameObject player)
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Loose", player);
    }

    public void PlayCheckSfx(GameObject player)
    {
        RuntimeManager.PlayOneShotAttached("event:/SFX/Check (Jaque)", player);
    }
}
