/*
 * Runs the two opening dice that decide who plays first. While GameManager is in Starting, Update
 * copies each player's roll into the matching DiceRoller and number labels every frame.
 * ActivateDice shows the dice, RollDice throws both, and DiceResult lights the winner's markers
 * and the first-player info. A coroutine started in Start hides both dice when either recovery
 * phase begins.
 */
using FMODUnity;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class DiceManager : MonoBehaviour
{
    GameManager gameManager;
    DiceRoller diceRoller1;
    DiceRoller diceRoller2;

    public int desiredNumberPlayer1;
    public int desiredNumberPlayer2;

    public TextMeshProUGUI[] diceNumberPlayer1;
    public TextMeshProUGUI[] diceNumberPlayer2;

    public GameObject dicePlayer1;
    public GameObject dicePlayer2;

    public GameObject[] winnerPlayer1;
    public GameObject[] winnerPlayer2;

    public GameObject[] determineFirstPlayerInfo;
    public GameObject[] tieInfo;

    public GameObject colliderWalls;

    public bool diceRollStarted = false;

    void Awake()
    {
        gameManager = GetComponent<GameManager>();
    }

    void Start()
    {
        // The DiceRoller components are fetched before the dice objects are deactivated below.
        diceRoller1 = dicePlayer1.GetComponent<DiceRoller>();
        diceRoller2 = dicePlayer2.GetComponent<DiceRoller>();



        dicePlayer1.SetActive(false);
        dicePlayer2.SetActive(false);

        colliderWalls.SetActive(false);

        // Started once here, so the dice are hidden only the first time a recovery phase is
        // reached.
        StartCoroutine(DesactivateDice());
    }


    void Update()
    {
        if (gameManager.currentState == GameManager.GameState.Starting)
        {

            // Copied every frame in Starting, so each die's target face already matches
            // GameManager's roll when it settles.
            desiredNumberPlayer1 = gameManager.player1Roll;
            desiredNumberPlayer2 = gameManager.player2Roll;
                
            diceRoller1.UpdateDesiredNumber(desiredNumberPlayer1);
            diceRoller2.UpdateDesiredNumber(desiredNumberPlayer2);

            foreach (var text in diceNumberPlayer1)
            {
                text.text = desiredNumberPlayer1.ToString();
            }

            foreach (var text in diceNumberPlayer2)
            {
                text.text = desiredNumberPlayer2.ToString();

            }
        }   
    }

    public void ActivateDice()
    {
        dicePlayer1.SetActive(true);
        dicePlayer2.SetActive(true);
    }

    public void RollDice()
    {
       
        diceRoller1.RollsDice();
        diceRoller2.RollsDice();
    }

    public void DiceResult()
    {
        // On a tie, e.g. 4 and 4, neither branch runs and the winner markers keep their earlier
        // state, while the first-player info is still shown.
        if (desiredNumberPlayer1 > desiredNumberPlayer2)
        {
            foreach (var winnerObject in winnerPlayer1)
            {
                winnerObject.SetActive(true);

            }
            foreach (var winnerObject in winnerPlayer2)
            {
                winnerObject.SetActive(false);
            }
        }

        if (desiredNumberPlayer2 > desiredNumberPlayer1)
        {
            foreach (var winnerObject in winnerPlayer1)
            {
                winnerObject.SetActive(false);

            }
            foreach (var winnerObject in winnerPlayer2)
            {
                winnerObject.SetActive(true);
            }
        }

        foreach (var winnerObject in determineFirstPlayerInfo)
        {
            winnerObject.SetActive(true);

        }
    }

    IEnumerator DesactivateDice()
    {
        // WaitUntil re-checks the state each frame until either recovery phase is current.
        yield return new WaitUntil(() => gameManager.currentState == GameManager.GameState.Player1RecoveryPhase || gameManager.currentState == GameManager.GameState.Player2RecoveryPhase);

        dicePlayer1.SetActive(false);
        dicePlayer2.SetActive(false);
    }
}
