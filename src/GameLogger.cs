using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Match log shown in two mirrored scroll views, one per player, fed through a shared queue.
/// </summary>
public class GameLogger : MonoBehaviour
{
    public static GameLogger Instance { get; private set; }

    public int maxLogCount = 10000; // Nombre maximum de logs affich￩s
    public TextPool textPoolPlayer1; // Pool pour g￩rer les instances de TextMeshProUGUI Player 1
    public TextPool textPoolPlayer2; // Pool pour g￩rer les instances de TextMeshProUGUI Player 2
    public ScrollRect scrollRectPlayer1;
    public ScrollRect scrollRectPlayer2;

    /// <summary>
    /// Each message produces one entry in each queue, so both hold the same messages in the same
    /// order.
    /// </summary>
    private Queue<TextMeshProUGUI> activeLogsPlayer1 = new Queue<TextMeshProUGUI>(); // File d'attente pour logs Player 1
    private Queue<TextMeshProUGUI> activeLogsPlayer2 = new Queue<TextMeshProUGUI>(); // File d'attente pour logs Player 2
    private List<string> pendingLogs = new List<string>(); // Tampon pour logs ￠ traiter
    private readonly object logLock = new object(); // Verrou pour l'acc￨s s￩curis￩ ￠ pendingLogs
    private bool isLoggingActive = true; // Contr￴le l'activation du logging

    void Awake()
    {
        // Only the first instance registers and runs the processing loop; later ones stay inert
        // but are not destroyed.
        if (Instance == null)
        {
            Instance = this;

            // D￩marre une coroutine pour traiter les logs
            StartCoroutine(ProcessLogs());
        }
    }

    public void Log(string message)
    {
        // The lock keeps additions consistent with the coroutine removing entries on the main
        // thread.
        lock (logLock) // Acc￨s s￩curis￩ depuis n'importe quel thread
        {
            if (isLoggingActive)
            {
                pendingLogs.Add(message);
            }
        }
    }

    private IEnumerator ProcessLogs()
    {
        while (true) // Boucle infinie tant que le jeu tourne
        {
            string logMessage = null;
            lock (logLock) // Acc￨s s￩curis￩ ￠ pendingLogs
            {
                if (pendingLogs.Count > 0)
                {
                    // One message per pass, oldest first; with at least 0.3 s per pass, a burst of
                    // logs is shown gradually.
                    logMessage = pendingLogs[0];
                    pendingLogs.RemoveAt(0);
                }
            }

            if (logMessage != null)
            {
                // G￩rer la supression de vieux log
                if (activeLogsPlayer1.Count >= maxLogCount)
                {
                    ReturnOldestLog(activeLogsPlayer1, textPoolPlayer1);
                }

                if (activeLogsPlayer2.Count >= maxLogCount)
                {
                    ReturnOldestLog(activeLogsPlayer2, textPoolPlayer2);
                }

                // Pour le Player 1
                TextMeshProUGUI logTextP1 = textPoolPlayer1.GetText();
                logTextP1.text = logMessage;
                activeLogsPlayer1.Enqueue(logTextP1);

                // Pour le Player 2
                TextMeshProUGUI logTextP2 = textPoolPlayer2.GetText();
                logTextP2.text = logMessage;
                activeLogsPlayer2.Enqueue(logTextP2);

                // Waits for the end of the frame so the new entry is laid out before the view is
                // moved to the bottom.
                yield return new WaitForEndOfFrame();


                scrollRectPlayer1.verticalNormalizedPosition = 0f;
                scrollRectPlayer2.verticalNormalizedPosition = 0f; // Forcer le d￩filement vers le bas
            }

            yield return new WaitForSeconds(0.3f); // Attente avant le prochain traitement
        }
    }

    private void ReturnOldestLog(Queue<TextMeshProUGUI> activeLogs, TextPool pool)
    {
        TextMeshProUGUI oldestLog = activeLogs.Dequeue();
        pool.ReturnText(oldestLog);
    }

    /// <summary>
    /// Messages already queued are still shown; only new calls to Log are dropped.
    /// </summary>
    public void StopLogging()
    {
        lock (logLock)
        {
            isLoggingActive = false; // D￩sactive l'ajout de nouveaux logs
        }
    }

    public void SaveLogToFile(string fileName)
    {
        string folderName = "Logs";
        string folderPath = Path.Combine(Application.persistentDataPath, folderName);

        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }

        string timestamp = System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
        // The local timestamp keeps saves with the same name from overwriting one another, down to
        // the second.
        string filePath = Path.Combine(folderPath, fileName + "_" + timestamp + ".txt");

        StringBuilder stringBuilder = new StringBuilder();
        // Only the player 1 copy is written, as both views hold the same messages; entries dropped
        // at the cap are not saved.
        foreach (TextMeshProUGUI log in activeLogsPlayer1)
        {
            stringBuilder.AppendLine(log.text);
        }
        // Messages still waiting to be shown (the winner among them) are saved too.
        lock (logLock)
        {
            foreach (string pending in pendingLogs)
            {
                stringBuilder.AppendLine(pending);
            }
        }

        File.WriteAllText(filePath, stringBuilder.ToString(), Encoding.UTF8);
    }


}
