/*
 * In Start, links the button's click to AcceptInvitation on the assigned FriendInvitation, but
 * only if one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetupButtonFriendInvitation : MonoBehaviour
{
    public FriendInvitation friendInvitation;
    public Button button;

    void Start()
    {
        if (friendInvitation != null)
        {
            button.onClick.AddListener(friendInvitation.AcceptInvitation);
        }
    }
}
