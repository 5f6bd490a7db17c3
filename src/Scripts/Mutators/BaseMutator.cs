using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseMutator : MonoBehaviour
{
    //script for the curse mutator, mutators are associated with curse levels, and there is a chance mutators will activate likely depending on curse level 
    //good way to introduce enemies or slow down player

    public int difficultyCapMin;
    public int difficultyCapMax;

    public int chance;

    public void StartMutator()
	{
        StartCoroutine(Mutator());
    }

    /// <summary>
    /// By default this only waits one second; subclasses override it with their effect, and
    /// StartMutator runs it as a coroutine.
    /// </summary>
    public virtual IEnumerator Mutator()
	{
        yield return new WaitForSeconds(1);

    }

}
