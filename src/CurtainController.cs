using UnityEngine;
using FMODUnity;

public class CurtainController : MonoBehaviour
{
    public Animator animator;
    private const string curtainParameter = "Curtain";

    // FMOD Sound
    public string curtainSoundEvent = "event:/SFX/Curtain (Transition)";

    public void OpenCurtain()
    {
        // The values 0 to 3 must match the transitions set up on the Animator's "Curtain"
        // parameter.
        animator.SetInteger(curtainParameter, 2); // Set Curtain = 2
        RuntimeManager.PlayOneShot(curtainSoundEvent);
    }

    public void CloseCurtain()
    {
        animator.SetInteger(curtainParameter, 1); // Set Curtain = 1
        RuntimeManager.PlayOneShot(curtainSoundEvent);
    }

    /// <summary>
    /// Sets the state with no sound, for setting up a scene rather than playing a transition.
    /// </summary>
    public void SetCurtainOpen()
    {
        animator.SetInteger(curtainParameter, 0); // Set Curtain = 0 (for initial opening state)
    }

    public void SetCurtainClosed()
    {
        animator.SetInteger(curtainParameter, 3); // Set Curtain = 3 (for initial closing state)
    }
}
