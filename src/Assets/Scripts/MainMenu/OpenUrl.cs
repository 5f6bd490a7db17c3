/*
 * Opens the given URL through Application.OpenURL from a UI button.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour
{
    public void OpenWebsite(string url)
    {
        Application.OpenURL(url);
    }
}
