using UnityEngine;

/// <summary>
/// Deactivates rather than destroys, so the object still exists afterwards.
/// </summary>
public class DestroyAnim : MonoBehaviour
{
    //turns the object off when its animation is done 

    public void death()
    {
        gameObject.SetActive(false);
    }
}
