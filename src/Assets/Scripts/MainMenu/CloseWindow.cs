/*
 * Button handler that hides the assigned window object.
 */
using UnityEngine;

public class CloseWindow : MonoBehaviour
{
    public GameObject window;
    public void Close()
    {
        window.SetActive(false);
    }
}
