/*
 * Runs the round sequence. StartRound shows a countdown, waits the round's delay, then hands each
 * enemy group in turn to EnemySpawner and waits for it to finish. EnemyDestroyed counts kills, and
 * when the count reaches the round's total it advances currentRound and starts the next round.
 * Passing the last round ends the game with a win. EndGame shows the result panel and returns to
 * the Entry scene after five seconds; Heart also calls it for a loss.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class RoundManager : MonoBehaviour
{
    public EnemySpawner enemySpawner;
    public CoinManager coinManager;
    public List<Round> rounds;
    public int totalRounds;
    /// <summary>
    /// One-based: rounds and timeBetweenRounds are indexed with currentRound - 1, so
    /// timeBetweenRounds needs an entry for every round.
    /// </summary>
    public int currentRound = 1;
    public float[] timeBetweenRounds;
    public int destroyedEnemy;

    public TMP_Text roundNumberUI;
    public TMP_Text countDownUI;
    public GameObject noteCanvas;
    public TMP_Text note;

    public GameObject gameOverCanvas;
    public GameObject gameOver;
    public GameObject gameWin;

    // Start is called before the first frame update
    void Start()
    {
        // Recomputed from the list, replacing any inspector value.
        totalRounds = rounds.Count;
        StartCoroutine(StartRound());
    }

    IEnumerator StartRound()
    {
        if (currentRound > totalRounds)
        {
            StartCoroutine(EndGame(true));
            yield break;
        }

        // Round coins are sent before the countdown starts.
        coinManager.sendRoundCoin(currentRound);

        roundNumberUI.text = currentRound.ToString();
        noteCanvas.SetActive(true);
        note.text = "Round " + currentRound + " starts in " + timeBetweenRounds[currentRound - 1] + " seconds";
        countDownUI.GetComponent<CountDown>().timeRemaining = timeBetweenRounds[currentRound - 1];

        yield return new WaitForSeconds(timeBetweenRounds[currentRound - 1]);

        Debug.Log("Round [" + currentRound + "] Start!");
        Debug.Log("There are [" + rounds[currentRound - 1].totalNumEnemies + "] in this round");

        Round currRound = rounds[currentRound - 1];

        foreach (Enemy enemy in currRound.enemies)
        {
            enemySpawner.spawnInterval = enemy.spawnInterval;
            enemySpawner.Spawn(enemy);
            // Each group must report spawned before the spawner is reset and given the next group,
            // so groups spawn one after another.
            yield return new WaitUntil(() => enemySpawner.spawned == true);
            enemySpawner.Reset();
        }
    }

    public void EnemyDestroyed()
    {
        destroyedEnemy += 1;
        // Kills are compared against the current round's total. For example, a round with groups
        // of 4 and 6 enemies advances on the 10th call.
        if (destroyedEnemy >= rounds[currentRound - 1].totalNumEnemies)
        {
            Reset();
            currentRound += 1;
            StartCoroutine(StartRound());
        }
    }

    public void Reset()
    {
        // Cleared before currentRound is incremented, so the next round's count starts at zero.
        destroyedEnemy = 0;
    }

    public IEnumerator EndGame(bool win)
    {
        Debug.Log("Game Over");

        gameOverCanvas.SetActive(true);
        if (win == true)
        {
            gameWin.SetActive(true);
        }
        else
        {
            gameOver.SetActive(true);
        }

        yield return new WaitForSeconds(5f);

        SceneManager.LoadScene("Entry");
    }
}
