/*
 * Keeps the score and a juice meter that drains each second unless an AddJuice hold is still
 * running; the bar's x scale shows the fraction left, AddScore multiplies awards by that fraction,
 * and any new high score is written to StatsHolder and the save file.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreBar : MonoBehaviour
{
    public static ScoreBar instance;
    public float juice;
    public float maxJuice = 100;
    public float drainRate = 10;
    public int score;
    public Transform bar;
    public Text scoreText;
    private float holdTimer;

    void OnEnable()
    {
        instance = this;
    }

    void Update()
    {
        if (holdTimer > 0) holdTimer -= Time.deltaTime;
        else juice = Mathf.Clamp(juice - drainRate * Time.deltaTime, 0, maxJuice);
        bar.localScale = new Vector3(juice / maxJuice, 1, 1);
    }

    public void AddJuice(float amount, float hold)
    {
        juice = Mathf.Clamp(juice + amount, 0, maxJuice);
        if (hold > holdTimer) holdTimer = hold;
    }

    public void RemoveJuice(float amount)
    {
        juice = Mathf.Clamp(juice - amount, 0, maxJuice);
    }

    public void AddScore(int value)
    {
        // Juice 50 of 100 gives a factor of 1 + 0.5 × 9 = 5.5, so an award of 10 adds 55; an empty
        // meter gives ×1 and a full one ×10.
        score += Mathf.RoundToInt(value * (1 + juice / maxJuice * 9));
        scoreText.text = score + string.Empty;
        if (score > StatsHolder.instance.highScore)
        {
            StatsHolder.instance.highScore = score;
            ES3.Save("highScore", score, "Stats.es3"); // saved at once: an arcade death reloads the holder's data from the saves
        }
    }
}
