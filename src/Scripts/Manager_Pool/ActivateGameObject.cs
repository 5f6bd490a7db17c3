/*
 * Switches a passed-in object on or off and keeps no state of its own.
 */
using UnityEngine;

public class ActivateGameObject : MonoBehaviour
{
    public void Activate(GameObject obj)
    {
        obj.SetActive(true);
    }

    public void DeActivate(GameObject obj)
    {
        obj.SetActive(false);
    }
}
