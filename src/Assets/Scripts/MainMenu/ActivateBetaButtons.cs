/*
 * On a beta build, shows the beta buttons and hides Continue; otherwise it does the reverse, so
 * exactly one of the two is visible.
 */
using UnityEngine;

public class ActivateBetaButtons : MonoBehaviour
{
    public GameObject continueButton;
    public GameObject betaButtons;
    // Start is called before the first frame update
    void Start()
    {
        if (StatsHolder.instance.betaBuild)
        {
            betaButtons.SetActive(true);
            continueButton.SetActive(false);
        }
        else
        {
            betaButtons.SetActive(false);
            continueButton.SetActive(true);
        }
    }
}
