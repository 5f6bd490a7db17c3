/*
 * Sizes three nested bar rects to a width taken from an upgrade stat; outline and fill are 5 and
 * 15 narrower, so a width of 300 gives 300, 295 and 285.
 */
using UnityEngine;

public class BarScaler : MonoBehaviour
{
    public string stat;
    public RectTransform black;
    public RectTransform outline;
    public RectTransform fill;

    void Start()
    {
        ScaleBars();
    }

    public void ScaleBars()
    { 
        float width = StatsHolder.instance.GetUpgradeStat(stat, 2);
        black.sizeDelta = new Vector2(width, 45.6f);
        outline.sizeDelta = new Vector2(width-5f, 33.9f);
        fill.sizeDelta = new Vector2(width - 15f, 25.8f);
    }
}
