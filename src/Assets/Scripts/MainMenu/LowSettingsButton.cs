/*
 * Forces the very-low graphics setting and reapplies effects when a PostProcessingManager is
 * present.
 */
using UnityEngine;

public class LowSettingsButton : MonoBehaviour
{
    public void SetLowSettings()
    {
        StatsHolder.instance.graphics = "verylow";
        if (PostProcessingManager.instance)
        {
            PostProcessingManager.instance.SetEffects();
        }
    }
}
