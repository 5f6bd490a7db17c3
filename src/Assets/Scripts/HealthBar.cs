/*
 * Singleton health bar: UpdateHealth reads max health from the upgrade stat and resizes the frame,
 * and DrawBar scales x by the given health over that maximum, so 50 of 100 gives 0.5.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public static HealthBar instance;
    public float maxHealth;
    private float healthCounter;
    public bool recharge;
    public bool usable;

    public BarScaler bs;

    void OnEnable()
    {
        instance = this;
    }

    void Start()
    {
        UpdateHealth();
    }

    public void DrawBar(float health)
    {
            transform.localScale = new Vector3(health / maxHealth, 1, 1);
    }

    public void UpdateHealth()
    {
        maxHealth = StatsHolder.instance.GetUpgradeStat("health", 1);
        bs.ScaleBars();
    }
}
