using System.Collections;
using FMODUnity;
using Mirror;
using UnityEngine;

public class SyncInitialization : MonoBehaviour
{
    public GameManager gameManager;
    public MusicManager musicManager;
    public MultiplayerManager multiplayerManager;
    public AIPlayer aiPlayer;
    public CardAssignmentManager cardAssignmentManager;
    public Animator animatorCamera1;
    public Animator animatorCamera2;
    public FadeOut[] fadeOut;
    public MoveObject[] moveObject;

    /// <summary>
    /// Against the AI nothing waits on the network, so components and GoAhead start in the first
    /// frame.
    /// </summary>
    private void Start()
    {
        // Verificar si no estamos en una partida de un jugador
        if (!aiPlayer.player2IsAI)
        {
            // Si hay dos jugadores, iniciar la coroutine para esperar la sincronización
            StartCoroutine(WaitForPlayersAndInitialize());
        }
        else
        {
            // Si es un jugador, inicializar inmediatamente
            ActivateComponents();
            multiplayerManager.GoAhead();
            cardAssignmentManager.GoAhead();
        }
    }

    private IEnumerator WaitForPlayersAndInitialize()
    {
        // Esperar hasta que el servidor o el cliente estén listos
        while (!SyncManager.Instance.isServerReady && !SyncManager.Instance.isClientReady)
        {
            yield return null;  // Esperar hasta el siguiente frame
        }

        // Esperar periodo de 0.3 segundos antes de inicializar
        yield return new WaitForSeconds(0.3f);

        // Activar componentes y continuar
        ActivateComponents();
        multiplayerManager.GoAhead();
        cardAssignmentManager.GoAhead();
    }

    public void ActivateComponents()
    {
        // Activar los componentes necesarios
        if (animatorCamera1 != null)
        {
            animatorCamera1.enabled = true;
        }
        if (animatorCamera2 != null)
        {
            animatorCamera2.enabled = true;
        }
        // Activar cada FadeOut en el array
        if (fadeOut != null)
        {
            foreach (FadeOut fade in fadeOut)
            {
                if (fade != null)
                {
                    fade.enabled = true;
                }
            }
        }
        // Activar cada MoveObject en el array
        if (moveObject != null)
        {
            foreach (MoveObject move in moveObject)
            {
                if (move != null)
                {
                    move.enabled = true;
                }
            }
        }
        // The ambience and the tuning audio start together with the activated cameras and fades.
        RuntimeManager.PlayOneShot("event:/SFX/Ambience");
        StartCoroutine(StartInitializeTuningAudioAfterDelay());
    }

    private IEnumerator StartInitializeTuningAudioAfterDelay()
    {
        // Esperar 0.2 segundos antes de iniciar el audio de afinación en musicManager
        yield return new WaitForSeconds(0.2f);
        musicManager.InitializeTuningAudio();

        // Esperar 2 segundos antes de activar el objeto visual solo en el servidor y si no es contra IA
        yield return new WaitForSeconds(2f);
        // The waiting-player objects are shown only on the active server in a two-player match,
        // 2.2 seconds after activation.
        if (NetworkServer.active && !aiPlayer.player2IsAI)
        {
            foreach (GameObject obj in gameManager.waitingPlayer)
            {
                obj.SetActive(true);
            }
        }
    }
}
