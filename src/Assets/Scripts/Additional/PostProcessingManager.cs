/*
 * Switches the CRT component and the two bloom components on or off according to the graphics
 * setting string held by StatsHolder.
 */
using UnityEngine;

public class PostProcessingManager : MonoBehaviour
{
    public static PostProcessingManager instance;
    public CRTEffect crt;
    public MonoBehaviour bloom;
    public MonoBehaviour fastBloom;
    void Awake()
    {
        instance = this;    
    }

    public void Start()
    {
        SetEffects();    
    }

    public void SetEffects()
    {
        Debug.Log(StatsHolder.instance.graphics);
        // "high" uses bloom, "medium" swaps it for fastBloom, "low" keeps only the CRT, and
        // "verylow" turns all three off. Any other string leaves the components as they are.
        if(StatsHolder.instance.graphics == "high")
        {
            crt.enabled = true;
            bloom.enabled = true;
            fastBloom.enabled = false;
        }

        else if (StatsHolder.instance.graphics == "medium")
        {
            crt.enabled = true;
            bloom.enabled = false;
            fastBloom.enabled = true;
        }

        else if (StatsHolder.instance.graphics == "low")
        {
            crt.enabled = true;
            bloom.enabled = false;
            fastBloom.enabled = false;
        }

        else if (StatsHolder.instance.graphics == "verylow")
        {
            crt.enabled = false;
            bloom.enabled = false;
            fastBloom.enabled = false;
        }
    }
}
