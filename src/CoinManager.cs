/*
 * Holds the player's coin total, either adding a per-round grant from startRoundCoins or
 * overwriting it, and shows each change on the text label.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class CoinManager : MonoBehaviour
{
    [SerializeField]
    public List<int> startRoundCoins;

    [SerializeField]
    public RoundManager roundManager;

    public int currentCoins;
    public TMP_Text coinUINumber;

    public void Start()
    {
        currentCoins = 0;
    }

    public void sendRoundCoin(int currentRound)
    {
        // Rounds count from 1, so round 1 reads element 0. Round 0, or a round past the end of the
        // list, throws.
        currentCoins += startRoundCoins[currentRound - 1];
        coinUINumber.text = currentCoins.ToString();
    }

    public void setCurrentGold(int gold)
    {
        currentCoins = gold;
        coinUINumber.text = currentCoins.ToString();
    }
}
