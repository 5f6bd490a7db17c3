/*
 * Forwards a NextForm call to the final boss manager's singleton.
 */
using UnityEngine;

public class FB_ScreenFade : MonoBehaviour
{
    public void NextForm()
    {
        FinalBossManager.instance.NextForm();
    }
}
