/*
 * Button handler that shows the assigned settings object.
 */
using UnityEngine;

public class OpenSettings : MonoBehaviour
{
    public GameObject settings;
    public void OpenMenu()
    {
        settings.SetActive(true);
    }
}
