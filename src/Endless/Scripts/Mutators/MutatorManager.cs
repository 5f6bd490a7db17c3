/*
 * Keeps a scene-wide instance that rolls against the difficulty and, on a pass, starts one mutator
 * picked by weight from those whose difficulty range includes that difficulty.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutatorManager : MonoBehaviour
{
    public static MutatorManager instance;
    public BaseMutator[] mutators;
    public List<BaseMutator> MutatorPool = new List<BaseMutator>();

    private void Awake()
    {
        instance = this;
    }

    public void GetMutator(float difficulty)
    {
        // Range(1, 25) gives 1 to 24, so at difficulty 10 the rolls 1 to 9 pass, 9 in 24; any
        // difficulty over 24 always passes.
        int tempInt = Random.Range(1, 25);
        if (tempInt < difficulty)
        {
            CalculateMutatorPool(difficulty);
            if (MutatorPool.Count != 0)
            {
                MutatorPool[Random.Range(0, MutatorPool.Count)].StartMutator();
            }
        }
    }

    public void CalculateMutatorPool(float difficulty)
    {
        MutatorPool.Clear();
        foreach (BaseMutator bm in mutators)
        {
            if (bm.difficultyCapMin <= difficulty && bm.difficultyCapMax >= difficulty)
            {
                // Each mutator is added chance times, so chance 3 is three times as likely as
                // chance 1, and chance 0 leaves it out.
                for (int i = 0; i < bm.chance; i++)
                {
                    MutatorPool.Add(bm);
                }
            }
        }
    }
}
