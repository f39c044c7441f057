/*
 * Holds a dialog box's opponent name, dialog text and avatar.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class C_DialogBox : MonoBehaviour
{
    public TextMeshProUGUI opponentName;
    public TextMeshProUGUI dialog;
    public Image avatar;
}
