/*
 * Plans a run as a list of waves before it is played. CalculateRun repeatedly takes a difficulty
 * from the curve plus the curse, rolls a weighted random classic wave that is valid at that
 * difficulty, and ends the list with the boss wave. startWave then starts entries from that list
 * by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveManager : MonoBehaviour
{
    public EventController ec;
    public AnimationCurve difCurve;

    public int waveID;
    public int minLength;
    public int maxLength;
    int runLength;

    public List<BaseWave> waves = new List<BaseWave>();
    public List<BaseWave> standardWavePool = new List<BaseWave>();

    public int difficulty;
    bool calculationFinished;

    public List<waveClass> thisRun = new List<waveClass>();
    public BaseWave bossWave;

    private void Start()
    {
        // The int overload excludes maxLength, so runLength lies between minLength and maxLength -
        // 1. CalculateRun depends on this value being set first.
        runLength = Random.Range(minLength, maxLength);
    }

    public void CalculateRun()
    {
        if (maxLength == 0)
        {
            calculationFinished = true;
        }

        // Recurses once per wave. With runLength 3, waves are rolled at waveID 0, 1, 2 and 3; the
        // roll at 3 sets calculationFinished, and the next call adds the boss, giving four classic
        // waves followed by the boss at difficulty 0.
        if (!calculationFinished)
        {
            difficulty = GetDifficulty();
            calculateEventProbability();
            BaseWave waveType = rollWave();
            thisRun.Add(new waveClass(waveType, difficulty));

            waveID += 1;
            CalculateRun();
        }

        else
        {
            thisRun.Add(new waveClass(bossWave, 0));
        }
    }

    public void calculateEventProbability()
    {
        standardWavePool.Clear();

        for(int i = 0; i < waves.Count; i++)
        {
            if(waves[i].type == "classic"
                && waves[i].difficultyCapMin <= difficulty
                && waves[i].difficultyCapMax >= difficulty)
            {
                // Each eligible wave is added chance times, so chances of 3 and 1 give odds of 3/4
                // and 1/4. At least one eligible wave is needed, or the index in rollWave throws.
                for (int x = 0; x < waves[i].chance; x++)
                {
                    standardWavePool.Add(waves[i]);
                }
            }
        }
    }

    public BaseWave rollWave()
    {
        BaseWave impendingWave = standardWavePool[Random.Range(0, standardWavePool.Count)];
        CalculateEnemyCaps(impendingWave);

        if (waveID >= runLength)
        {
            calculationFinished = true;
        }
        return impendingWave;
    }

    public void startWave(int nextWave)
    {
        if(thisRun.Count > nextWave)
        thisRun[nextWave].myWave.StartWave(thisRun[nextWave].myDifficulty);

        if(ArcadePause.instance && nextWave != 0)
        {
            ArcadePause.instance.StartPause();
        }
    }

    public int GetDifficulty()
    {
        // For example, a curve value of 2.6 rounds to 3, and a curse of 1 makes the difficulty 4.
        int difCalc = Mathf.RoundToInt(difCurve.Evaluate(waveID));
        return Mathf.RoundToInt(StatsHolder.instance.curse) + difCalc;
    }

    public void CalculateEnemyCaps(BaseWave wave)
    {
        foreach (var enemy in PoolManager.instance.enemyPools)
        {
            int cap = wave.GetEnemyCap(difficulty, enemy.Key);

            // Only raises pool sizes, so each pool ends at the largest cap seen across the rolled
            // waves.
            if(cap > enemy.Value.poolSize)
            {
                enemy.Value.poolSize = cap;
            }
        }
    }

    [System.Serializable]
    public class waveClass
    {
        public BaseWave myWave;
        public int myDifficulty;

        public waveClass(BaseWave wave, int dif)
        {
            myWave = wave;
            myDifficulty = dif;
        }
    }
}
