using System.Collections;
using Mirror;
using UnityEngine;
using Steamworks;
using System.Collections.Generic;

/// <summary>
/// Shorter heartbeat watchdog: any send failure streak or timeout cancels matchmaking through
/// F_LoadScene.
/// </summary>
public class F_ConnectionManager : MonoBehaviour
{
    public float heartbeatInterval = 2.0f;
    /// <summary>
    /// 5 s equals two and a half 2 s heartbeats, so two late heartbeats in a row cause a
    /// disconnect.
    /// </summary>
    public float timeoutInterval = 5.0f;
    public int maxFailedAttempts = 5;
    private float lastHeartbeatReceived;
    private int failedAttempts;
    public F_LoadScene loadScene;
    private bool isReady; // Indique si el script está completamente listo

    private void OnEnable()
    {
        lastHeartbeatReceived = Time.time;

        // Registrar los manejadores de mensajes cuando la red esté activa
        if (NetworkServer.active)
        {
            // ReplaceHandler, not RegisterHandler, so enabling again overwrites the earlier
            // handler instead of adding a duplicate.
            NetworkServer.ReplaceHandler<HeartbeatMessage>(ServerOnHeartbeatReceived);
            StartCoroutine(SendHeartbeatToClients());
        }
        else if (NetworkClient.active)
        {
            NetworkClient.ReplaceHandler<HeartbeatMessage>(ClientOnHeartbeatReceived);
            StartCoroutine(SendHeartbeatToServer());
        }
        // The timeout is not checked for the first 3 s.
        StartCoroutine(IsReadyToStart());
    }

    private IEnumerator IsReadyToStart()
    {
        yield return new WaitForSeconds(3); // Espera tres segundos para asegurar que todo está listo
        isReady = true;
    }

    IEnumerator SendHeartbeatToServer()
    {
        while (true)
        {
            yield return new WaitForSeconds(heartbeatInterval);
            HeartbeatMessage msg = new HeartbeatMessage {timestamp = NetworkTime.time};
            try
            {
                NetworkClient.Send(msg);
                // Reset failedAttempts count on success
                failedAttempts = 0;
            }
            catch
            {
                // Increment failedAttempts count on failure
                failedAttempts++;
                if (failedAttempts >= maxFailedAttempts)
                {
                    HandleDisconnect();
                    yield break; // stop the coroutine
                }
            }
        }
    }

    IEnumerator SendHeartbeatToClients()
    {
        while (true)
        {
            yield return new WaitForSeconds(heartbeatInterval);
            HeartbeatMessage msg = new HeartbeatMessage {timestamp = NetworkTime.time};
            try
            {
                NetworkServer.SendToAll(msg);
                // Reset failedAttempts count on success
                failedAttempts = 0;
            }
            catch
            {
                // Increment failedAttempts count on failure
                failedAttempts++;
                if (failedAttempts >= maxFailedAttempts)
                {
                    HandleDisconnect();
                    yield break; // stop the coroutine
                }
            }
        }
    }

    void ServerOnHeartbeatReceived(NetworkConnection conn, HeartbeatMessage msg)
    {
        lastHeartbeatReceived = Time.time;
    }

    void ClientOnHeartbeatReceived(HeartbeatMessage msg)
    {
        lastHeartbeatReceived = Time.time;
    }

    void Update()
    {
        // isReady is cleared on a timeout, so HandleDisconnect is called once for it.
        if (isReady && Time.time - lastHeartbeatReceived > timeoutInterval)
        {
            isReady = false;
            HandleDisconnect();
        }
    }

    void HandleDisconnect()
    {
        Debug.LogError("Disconnecting due to timeout. Last heartbeat received at: " + lastHeartbeatReceived);
        Debug.LogError("Server active: " + NetworkServer.active);
        Debug.LogError("Client active: " + NetworkClient.active);
        loadScene.CancelMatchMaking(); // Llamar al método de desconexión de F_LoadScene
    }
}
