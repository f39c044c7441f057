/*
 * Forwards pointer hover and clicks on this object to its CardManager, tagged with this object's
 * PlayerClick value. check follows the hover so right clicks can be polled in Update, and click
 * stays true from a click until the pointer leaves.
 */
using FMODUnity;
using TMPro;
using UnityEngine;

public class CheckPlayerClick : MonoBehaviour
{
    public enum PlayerClick
    {
        oneClick,
        twoClick
    }

    public PlayerClick playerClick;
    public bool check;
    public bool click;
    public CardManager cardManager;

    void Update()
    {
        // OnMouseDown only fires for the left button, so the right button is polled while hovered.
        if (check && Input.GetMouseButtonDown(1))
        {
            cardManager.HandleMouseDown(playerClick, false);
            click = true;
        }
    }

    void OnMouseEnter()
    {
        check = true;
        cardManager.HandleMouseEnter(playerClick);
    }

    void OnMouseExit()
    {
        check = false;
        cardManager.HandleMouseExit();
        // Cleared on exit, so click only reports clicks made during the current hover.
        click = false;
    }
    
    void OnMouseDown()
    {

        // The bool tells CardManager which button was used: true for left, false for right.
        if (Input.GetMouseButtonDown(0)) // Clic gauche
        {
            cardManager.HandleMouseDown(playerClick, true);
        }
        else if (Input.GetMouseButtonDown(1)) // Clic droit
        {
            cardManager.HandleMouseDown(playerClick, false);
        }

        check = true;
        click = true;
        
    }


}
