using UnityEngine;

/// <summary>
/// The pendulums of the table's metronomes; MusicManager starts the music once each one has a
/// non-zero Tempo.
/// </summary>
public class MetronomeManager : MonoBehaviour
{
    public Animator[] pendulumAnimator;

    public void SetTempoParameter(int tempo)
    {
        foreach (Animator animator in pendulumAnimator)
        {
            animator.SetInteger("Tempo", tempo);
        }
    }
}
